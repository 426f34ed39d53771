/*
 * Static helpers that turn objects and dates into display text, check optional date strings, copy
 * property values between objects by reflection, and build the list of United States state codes
 * and names. The class holds no state, so the methods can be called in any order. Only FormatDate
 * depends on another member: it uses ConvertToString for its parse check. GetStates builds a new
 * list on every call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DataModels;

namespace WelsaTra
{
    public class UtilitiesBLL
    {

        /// <summary>
        /// Null becomes an empty string rather than a null reference, so callers can use the result
        /// without a null check. Any other value goes through Convert.ToString, which formats by
        /// the current culture, so dates and numbers come out in the machine's local style.
        /// </summary>
        public static string ConvertToString(object input)
        {
            if (input == null)
                return string.Empty;
            else
            {
                return Convert.ToString(input);
            }
        }


        /// <summary>
        /// Returns an empty string for DateTime.MinValue, which acts as the "no date" value, and
        /// otherwise the date as two-digit month, two-digit day and four-digit year.
        /// </summary>
        public static string FormatDate(DateTime inDate)
        {
            DateTime date;
            // The date is turned into current-culture text and parsed back. A value from this same
            // culture will normally parse, so the MinValue test below decides most empty results.
            string input = ConvertToString(inDate);
            if (DateTime.TryParse(input, out date) == false)
                return string.Empty;
            else
                if (inDate == DateTime.MinValue)
                    return string.Empty;

            // In a custom format string the slash is the current culture's date separator, not a
            // literal slash, so the separator in the output follows the culture.
            input = inDate.ToString("MM/dd/yyyy");
            return input;
        }


        /// <summary>
        /// A null or empty string counts as valid, because the parse runs only when text is
        /// present. For example, "" gives true, while "abc" fails TryParse and gives false. Callers
        /// that need a date to be present must also call IsDateSupplied.
        /// </summary>
        public static bool IsValidDate(string dateString)
        {
            DateTime date;

            // Plain comparisons are used here, so a string of only spaces is still parsed.
            // TryParse rejects it, so it returns false.
            if (dateString != null && dateString != "")
                if (DateTime.TryParse(dateString, out date) == false)
                    return false;

            return true;
        }


        /// <summary>
        /// Only null and the empty string count as not supplied; a string of spaces returns true.
        /// This check says nothing about whether the text is a real date; IsValidDate does that.
        /// </summary>
        public static bool IsDateSupplied(string dateString)
        {
            if (dateString == null || dateString == "")
                return false;

            return true;
        }


        /// <summary>
        /// Copies each listed property from fromRecord to toRecord using the same PropertyInfo for
        /// the read and the write. Both objects must therefore be of the type that declares these
        /// properties, or derive from it, or reflection throws. A null array does nothing, and an
        /// empty array copies nothing.
        /// </summary>
        public static void SetProperties(PropertyInfo[] fromFields, object fromRecord, object toRecord)
        {
            PropertyInfo fromField = null;

            try
            {
                if (fromFields == null)
                    return;

                for (int index = 0; index < fromFields.Length; index++)
                {
                    fromField = fromFields[index];
                    // The value read is assigned directly, so for reference-type properties both
                    // records end up pointing to the same object, and null values are copied as
                    // null. A property without a setter makes SetValue throw.
                    fromField.SetValue(toRecord, fromField.GetValue(fromRecord, null), null);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Returns 51 entries, ordered alphabetically by name, each with a two-letter code and a
        /// full name.
        /// </summary>
        public static List<States> GetStates()
        {
            States stateItem;
            List<States> states = new List<States>();

            //Add all states in the US
            stateItem = new States();
            stateItem.StateCode = "AL";
            stateItem.StateName = "Alabama";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "AK";
            stateItem.StateName = "Alaska";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "AZ";
            stateItem.StateName = "Arizona";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "AR";
            stateItem.StateName = "Arkansas";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "CA";
            stateItem.StateName = "California";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "CO";
            stateItem.StateName = "Colorado";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "CT";
            stateItem.StateName = "Connecticut";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "DE";
            stateItem.StateName = "Delaware";
            states.Add(stateItem);

            // The District of Columbia is included along with the 50 states, so callers cannot
            // assume every entry is a state.
            stateItem = new States();
            stateItem.StateCode = "DC";
            stateItem.StateName = "District of Columbia";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "FL";
            stateItem.StateName = "Florida";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "GA";
            stateItem.StateName = "Georgia";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "HI";
            stateItem.StateName = "Hawaii";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "ID";
            stateItem.StateName = "Idaho";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "IL";
            stateItem.StateName = "Illinois";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "IN";
            stateItem.StateName = "Indiana";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "IA";
            stateItem.StateName = "Iowa";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "KS";
            stateItem.StateName = "Kansas";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "KY";
            stateItem.StateName = "Kentucky";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "LA";
            stateItem.StateName = "Louisiana";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "ME";
            stateItem.StateName = "Maine";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "MD";
            stateItem.StateName = "Maryland";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "MA";
            stateItem.StateName = "Massachusetts";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "MI";
            stateItem.StateName = "Michigan";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "MN";
            stateItem.StateName = "Minnesota";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "MS";
            stateItem.StateName = "Mississippi";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "MO";
            stateItem.StateName = "Missouri";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "MT";
            stateItem.StateName = "Montana";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "NE";
            stateItem.StateName = "Nebraska";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "NV";
            stateItem.StateName = "Nevada";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "NH";
            stateItem.StateName = "New Hampshire";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "NJ";
            stateItem.StateName = "New Jersey";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "NM";
            stateItem.StateName = "New Mexico";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "NY";
            stateItem.StateName = "New York";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "NC";
            stateItem.StateName = "North Carolina";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "ND";
            stateItem.StateName = "North Dakota";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "OH";
            stateItem.StateName = "Ohio";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "OK";
            stateItem.StateName = "Oklahoma";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "OR";
            stateItem.StateName = "Oregon";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "PA";
            stateItem.StateName = "Pennsylvania";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "RI";
            stateItem.StateName = "Rhode Island";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "SC";
            stateItem.StateName = "South Carolina";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "SD";
            stateItem.StateName = "South Dakota";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "TN";
            stateItem.StateName = "Tennessee";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "TX";
            stateItem.StateName = "Texas";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "UT";
            stateItem.StateName = "Utah";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "VT";
            stateItem.StateName = "Vermont";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "VA";
            stateItem.StateName = "Virginia";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "WA";
            stateItem.StateName = "Washington";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "WV";
            stateItem.StateName = "West Virginia";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "WI";
            stateItem.StateName = "Wisconsin";
            states.Add(stateItem);

            stateItem = new States();
            stateItem.StateCode = "WY";
            stateItem.StateName = "Wyoming";
            states.Add(stateItem);

            stateItem = new States();

            // Each call returns a newly built list, so a caller that changes or sorts its list
            // does not affect the list any other caller gets.
            return states;
        }
    }
}
