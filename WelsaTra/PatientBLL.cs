/*
 * Business logic for patient rows in a SQL Server PATIENT table. It reads one patient by ID,
 * checks for duplicate medical IDs or social security numbers, normalizes and validates patient
 * fields, inserts and updates rows, and returns a paged search. Each database method opens its own
 * connection through CreateConnection and closes it on the success path. AddPatient and
 * UpdatePatient run FormatPatientData before ValidatePatient, which calls DuplicatePatient, so the
 * duplicate check sees uppercased, trimmed values. Every public method catches exceptions and
 * reports them through out parameters: a status flag, error text and, for most, a message list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Collections.Generic;
using System.Configuration;

using DataModels;



// *****************************************************************************
//
//  Class:      PatientBLL
//
//  Purpose:    Provides all the business logic for Patients.
//
// *****************************************************************************

namespace WelsaTra
{
    /// <summary>
    /// The class has no fields. Each call builds its own connection, command and parameters, so an
    /// instance carries no state from one call to the next.
    /// </summary>
    public class PatientBLL
    {
        #region GetPatientInformation


        // *****************************************************************************
        // Routine:   GetPatientInformation
        //
        // Purpose:   Gets patient information for the given patient ID.
        //
        // Overview:  Looks up patient information based on patient ID.
        // *****************************************************************************

        public Patient GetPatientInformation(long patientID, out bool returnStatus,
            out string returnErrorMessage, out List<string> returnMessages)
        {
            // Loads the PATIENT row for patientID into a DataSet and copies its columns into a new
            // Patient. If no row matches, Rows[0] throws. The catch then returns an empty Patient
            // with returnStatus false, the exception text and an empty message list.
            string sqlCmd;
            SqlConnection conn;
            SqlCommand comm;
            SqlParameter parm;
            SqlDataAdapter adapter;
            DataSet ds;
            List<string> messages;
            Patient patient;    // Patient structure to return.

            try
            {
                // SELECT * means every column name read below must exist in the table. The ID is
                // supplied as a named parameter rather than being written into the SQL text.
                sqlCmd = "SELECT * FROM PATIENT WHERE PATIENT_ID = @PATIENT_ID";

                // Create connection 
                conn = CreateConnection(out returnStatus, out returnErrorMessage);

                // Construct a command
                comm = new SqlCommand();
                comm.CommandType = CommandType.Text;
                comm.Connection = conn;
                comm.CommandText = sqlCmd;

                // Add Parameters
                parm = new SqlParameter("@PATIENT_ID", SqlDbType.VarChar);
                parm.Value = patientID;
                comm.Parameters.Add(parm);

                adapter = new SqlDataAdapter(comm);
                ds = new DataSet();
                // The connection is already open, so Fill leaves it open. That is why it is closed
                // explicitly right after.
                adapter.Fill(ds, "Patients");

                // Close the connection
                conn.Close();

                messages = new List<string>();
                messages.Add("Patient Information Retrieved");

                // Success values are set before the row is read. If reading the row throws, the
                // catch overwrites them with failure values.
                returnStatus = true;
                returnMessages = messages;

                patient = new Patient();

                // The ID column is converted straight to long. The text columns below go through
                // UtilitiesBLL.ConvertToString instead.
                patient.PatientID =
                    Convert.ToInt64(ds.Tables[0].Rows[0]["Patient_ID"]);

                patient.MedicalID = UtilitiesBLL.ConvertToString(ds.Tables[0].Rows[0]["Medical_ID"]);
                patient.SocialSecurityNumber = UtilitiesBLL.ConvertToString(ds.Tables[0].Rows[0]["Social_Security_Number"]);
                patient.FirstName = UtilitiesBLL.ConvertToString(ds.Tables[0].Rows[0]["First_Name"]);
                patient.LastName = UtilitiesBLL.ConvertToString(ds.Tables[0].Rows[0]["Last_Name"]);
                patient.AddressLine1 = UtilitiesBLL.ConvertToString(ds.Tables[0].Rows[0]["Address_Line1"]);
                patient.AddressLine2 = UtilitiesBLL.ConvertToString(ds.Tables[0].Rows[0]["Address_Line2"]);
                patient.City = UtilitiesBLL.ConvertToString(ds.Tables[0].Rows[0]["City"]);
                patient.State = UtilitiesBLL.ConvertToString(ds.Tables[0].Rows[0]["State"]);
                patient.ZipCode = UtilitiesBLL.ConvertToString(ds.Tables[0].Rows[0]["Zip_Code"]);
                patient.PhoneNumber = UtilitiesBLL.ConvertToString(ds.Tables[0].Rows[0]["Phone_Number"]);

                // The raw date text is stored in PatientDateOfBirth whether or not it parses,
                // because ValidatePatient checks that string form later.
                DateTime dateValue;
                string value = UtilitiesBLL.ConvertToString(ds.Tables[0].Rows[0]["Date_Of_Birth"]);

                patient.PatientDateOfBirth = value;

                // TryParse guards the Convert.ToDateTime call. Date text that doesn't parse leaves
                // DateOfBirth as constructed instead of throwing and aborting the whole read.
                if (DateTime.TryParse(value, out dateValue))
                    patient.DateOfBirth = Convert.ToDateTime(ds.Tables[0].Rows[0]["Date_Of_Birth"]);

                // Convert effective date.
                value = UtilitiesBLL.ConvertToString(ds.Tables[0].Rows[0]["Effective_Date"]);

                // The effective date follows the same pattern: the text is always kept, and the
                // DateTime property is set only when the text parses.
                patient.PatientEffectiveDate = value;

                if (DateTime.TryParse(value, out dateValue))
                    patient.EffectiveDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["Effective_Date"]);

                return patient;
            }
            catch (Exception e)
            {
                // Failure path: the message list is empty, so the only detail is in
                // returnErrorMessage.
                messages = new List<string>();
                returnStatus = false;
                returnErrorMessage = e.Message;
                returnMessages = messages;

                patient = new Patient();
                return patient;
            }
        }
        #endregion
        #region DuplicatePatient




        // *****************************************************************************
        //
        // Method:   DuplicatePatient
        //
        // Purpose:  Returns true if the medical and/or social were found in the database.
        //           The patient ID is optional since a new patient does not have an
        //           ID.  However, if it is supplied, it is used.
        //
        // *****************************************************************************

        public bool DuplicatePatient(long patientID, string medicalID, string socialSecurityNumber,
            out bool returnStatus, out string returnErrorMessage)
        {
            // Returns true when any other row shares the medical ID or the SSN. For example, new
            // patient ID 0 with medical ID A1 matches any row with MEDICAL_ID A1. An update of
            // patient 7 ignores row 7 itself, so saving a patient unchanged is not a duplicate.
            try
            {
                StringBuilder sb = new StringBuilder();


                // Start a new SQL Command
                sb.Append("SELECT PATIENT_ID FROM PATIENT ");
                // The parentheses keep the OR together, so the optional PATIENT_ID filter appended
                // below applies to both matches. Without them, AND would bind only to the SSN
                // test.
                sb.Append(" WHERE ( MEDICAL_ID = @MEDICAL_ID ");
                sb.Append("    OR SOCIAL_SECURITY_NUMBER = @SOCIAL_SECURITY_NUMBER ) ");

                // If a patient ID was provided, exclude it since this may be the current patients
                // information that is being updated.
                if (patientID > 0)
                {
                    // Zero or negative IDs count as "no ID", so a new patient is compared against
                    // every row.
                    sb.Append(" AND PATIENT_ID <> @PATIENT_ID");
                }

                string sqlCmd = sb.ToString();

                // Create connection 
                SqlConnection conn = CreateConnection(out returnStatus, out returnErrorMessage);

                // Construct a command
                SqlCommand comm = new SqlCommand();
                comm.CommandType = CommandType.Text;
                comm.Connection = conn;
                comm.CommandText = sqlCmd;

                // Add Parameters
                SqlParameter parm;
                parm = new SqlParameter("@MEDICAL_ID", SqlDbType.VarChar);
                parm.Value = medicalID;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@SOCIAL_SECURITY_NUMBER", SqlDbType.VarChar);
                parm.Value = socialSecurityNumber;
                comm.Parameters.Add(parm);

                // The parameter is added under the same condition as the clause, which keeps the
                // command text and parameter list in step.
                if (patientID > 0)
                {
                    parm = new SqlParameter("@PATIENT_ID", SqlDbType.BigInt);
                    parm.Value = patientID;
                    comm.Parameters.Add(parm);
                }

                bool found = false;
                // Only whether a first row exists matters. One successful Read is enough to flag a
                // duplicate.
                IDataReader reader = comm.ExecuteReader();

                if (reader.Read())
                {
                    found = true;
                }

                // Close the connection
                conn.Close();

                returnStatus = true;
                returnErrorMessage = "";

                // Callers must read returnStatus to tell "no duplicate" from "lookup failed",
                // because both return false.
                return found;
            }
            catch (Exception e)
            {
                // A failed lookup returns false with the exception text, as ValidatePatient
                // expects.
                returnStatus = false;
                returnErrorMessage = e.Message;
                return false;
            }
        }
        #endregion
        #region FormatPatientData




        // *****************************************************************************
        //
        // Method:    FormatPatientData
        //
        // Purpose:    Formats patient data.  At the time of this tutorial, this routine converts
        //             all data to uppercase and trims spaces at the beginning or at the end of the
        //             string.
        // *****************************************************************************

        public void FormatPatientData(ref Patient patientInformation, out bool returnStatus, out string returnErrorMessage)
        {
            // Works on the Patient passed by ref. Every null text field is replaced with an empty
            // string first, so the ToUpper and Trim calls below cannot throw on null. Date values
            // and their string forms are not touched.
            try
            {
                // Avoid NULL objects;
                if (patientInformation.MedicalID == null)
                    patientInformation.MedicalID = "";

                if (patientInformation.SocialSecurityNumber == null)
                    patientInformation.SocialSecurityNumber = "";

                if (patientInformation.FirstName == null)
                    patientInformation.FirstName = "";

                if (patientInformation.LastName == null)
                    patientInformation.LastName = "";

                if (patientInformation.AddressLine1 == null)
                    patientInformation.AddressLine1 = "";

                if (patientInformation.AddressLine2 == null)
                    patientInformation.AddressLine2 = "";

                if (patientInformation.City == null)
                    patientInformation.City = "";

                if (patientInformation.State == null)
                    patientInformation.State = "";

                if (patientInformation.ZipCode == null)
                    patientInformation.ZipCode = "";

                if (patientInformation.PhoneNumber == null)
                    patientInformation.PhoneNumber = "";

                // Example: FirstName " ann " becomes "ANN". GetPatients uppercases name and
                // medical ID search terms, so stored values need the same case to line up with
                // them.
                patientInformation.MedicalID = patientInformation.MedicalID.ToUpper().Trim();
                patientInformation.SocialSecurityNumber = patientInformation.SocialSecurityNumber.ToUpper().Trim();
                patientInformation.FirstName = patientInformation.FirstName.ToUpper().Trim();
                patientInformation.LastName = patientInformation.LastName.ToUpper().Trim();
                patientInformation.AddressLine1 = patientInformation.AddressLine1.ToUpper().Trim();
                patientInformation.AddressLine2 = patientInformation.AddressLine2.ToUpper().Trim();
                patientInformation.City = patientInformation.City.ToUpper().Trim();
                patientInformation.State = patientInformation.State.ToUpper().Trim();
                patientInformation.ZipCode = patientInformation.ZipCode.ToUpper().Trim();
                patientInformation.PhoneNumber = patientInformation.PhoneNumber.ToUpper().Trim();

                // Success is reported only after all ten fields are normalized. An exception part
                // way leaves the earlier fields already changed.
                returnErrorMessage = "";
                returnStatus = true;
            }
            catch (Exception e)
            {
                returnErrorMessage = e.Message;
                returnStatus = false;
            }
        }
        #endregion

        #region ValidatePatient



        // *****************************************************************************
        //
        // Method:      ValidatePatient
        //
        // Purpose:     Determines if all required fields have been supplied.  Also, 
        //              this method calls DuplicatePatient to identify if the medical
        //              ID or social security number is already in the database.  This
        //              determines if this is a new patient or existing patient to add
        //              or update.
        //
        // *****************************************************************************

        public bool ValidatePatient(Patient patientInformation, out List<string> Messages,
            out bool returnStatus, out string returnErrorMessage)
        {
            // Collects every problem into one list instead of stopping at the first, so a false
            // result may carry several messages. The return value says whether the data is
            // acceptable. returnStatus says whether the checks themselves ran, including the
            // database lookup.
            try
            {
                bool status = true;

                List<string> messages = new List<string>();

                // Medical ID is required
                if (patientInformation.MedicalID == null || patientInformation.MedicalID.Trim().Length == 0)
                {
                    messages.Add("Medical ID is required");
                    status = false;
                }

                // Social Security Number is required
                if (patientInformation.SocialSecurityNumber == null || patientInformation.SocialSecurityNumber.Trim().Length == 0)
                {
                    messages.Add("Social Security Number is required");
                    status = false;
                }

                // First Name is required
                if (patientInformation.FirstName == null || patientInformation.FirstName.Trim().Length == 0)
                {
                    messages.Add("First Name is required");
                    status = false;
                }

                // Last Name is required
                if (patientInformation.LastName == null || patientInformation.LastName.Trim().Length == 0)
                {
                    messages.Add("Last Name is required");
                    status = false;
                }

                // Valid Date of Birth Required
                if (!UtilitiesBLL.IsValidDate(patientInformation.PatientDateOfBirth))
                {
                    messages.Add("Date Of Birth is invalid");
                    status = false;
                }

                // Valid Effective Date Required
                if (!UtilitiesBLL.IsValidDate(patientInformation.PatientEffectiveDate))
                {
                    messages.Add("Effective Date is invalid");
                    status = false;
                }

                // Effective Date Required
                if (!UtilitiesBLL.IsDateSupplied(patientInformation.PatientEffectiveDate))
                {
                    messages.Add("Effective Date is required.");
                    status = false;
                }

                // Check for duplicates only if medical ID and social security number
                // have been supplied.
                if (patientInformation.MedicalID != null && patientInformation.SocialSecurityNumber != null)
                {
                    // Only null values skip the lookup; empty strings still reach
                    // DuplicatePatient. If the lookup fails, the method returns false at once with
                    // the error appended to the messages so far. returnStatus and
                    // returnErrorMessage keep the failure values DuplicatePatient set.
                    bool dup = DuplicatePatient(patientInformation.PatientID, patientInformation.MedicalID,
                        patientInformation.SocialSecurityNumber, out returnStatus, out returnErrorMessage);

                    if (!returnStatus)
                    {
                        messages.Add(returnErrorMessage);
                        Messages = messages;
                        return false;
                    }

                    // A duplicate is a validation failure rather than a processing failure: status
                    // becomes false, but returnStatus will still be true.
                    if (dup)
                    {
                        messages.Add("Duplicate Medical ID and/or Social Security Number");
                        status = false;
                    }
                }

                // Reaching this point means validation ran. returnStatus is true even when status,
                // the returned result, is false.
                Messages = messages;
                returnStatus = true;
                returnErrorMessage = "";
                return status;
            }
            catch (Exception e)
            {
                // An unexpected exception yields an empty message list, with the detail only in
                // returnErrorMessage.
                List<string> messages = new List<string>();
                Messages = messages;
                returnStatus = false;
                returnErrorMessage = e.Message;
                return false;
            }

        }
        #endregion
        #region AddPatient


        // *****************************************************************************
        //
        // Method:    AddPatient
        //
        // Purpose:    Adds a new patient to the database.
        //
        // *****************************************************************************

        public Patient AddPatient(Patient patientInformation, out List<string> returnMessages,
            out bool returnStatus, out string returnErrorMessage)
        {
            // Normalizes, validates and inserts the patient, then reads back the new PATIENT_ID by
            // medical ID on the same open connection. On success the returned Patient carries that
            // ID. Otherwise it is the formatted input.
            StringBuilder sb;
            List<string> messages;
            string sqlCmd;

            try
            {
                sb = new StringBuilder();

                // Format the patient data.
                FormatPatientData(ref patientInformation, out returnStatus, out returnErrorMessage);

                // Validate the patient data
                bool valid = ValidatePatient(patientInformation, out messages, out returnStatus, out returnErrorMessage);

                // When validation fails, nothing is written. returnMessages holds the validation
                // messages, and returnErrorMessage keeps whatever ValidatePatient set.
                if (!valid)
                {
                    returnStatus = false;
                    returnMessages = messages;
                    return patientInformation;
                }

                // Construct the INSERT statement for inserting data.
                sb.Append("INSERT INTO PATIENT ( ");
                // The column list and the VALUES list below must stay in the same order and count.
                // PATIENT_ID is left out because the database assigns it.
                sb.Append(" MEDICAL_ID,SOCIAL_SECURITY_NUMBER,FIRST_NAME,LAST_NAME,");
                sb.Append(" ADDRESS_LINE1,ADDRESS_LINE2,CITY,STATE,ZIP_CODE,");
                sb.Append(" PHONE_NUMBER,DATE_OF_BIRTH,EFFECTIVE_DATE) VALUES (");
                sb.Append(" @MEDICAL_ID,@SOCIAL_SECURITY_NUMBER,@FIRST_NAME,@LAST_NAME,");
                sb.Append(" @ADDRESS_LINE1,@ADDRESS_LINE2,@CITY,@STATE,@ZIP_CODE,");
                sb.Append(" @PHONE_NUMBER,@DATE_OF_BIRTH,@EFFECTIVE_DATE)");

                sqlCmd = sb.ToString();



                // Create connection 
                SqlConnection conn = CreateConnection(out returnStatus, out returnErrorMessage);

                // Construct a command
                SqlCommand comm = new SqlCommand();
                comm.CommandType = CommandType.Text;
                comm.Connection = conn;
                comm.CommandText = sqlCmd;

                // Add Parameters
                SqlParameter parm;
                // Each parameter name must match a placeholder in the INSERT text. The string
                // values are the ones FormatPatientData already uppercased and trimmed.
                parm = new SqlParameter("@MEDICAL_ID", SqlDbType.VarChar);
                parm.Value = patientInformation.MedicalID;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@SOCIAL_SECURITY_NUMBER", SqlDbType.VarChar);
                parm.Value = patientInformation.SocialSecurityNumber;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@FIRST_NAME", SqlDbType.VarChar);
                parm.Value = patientInformation.FirstName;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@LAST_NAME", SqlDbType.VarChar);
                parm.Value = patientInformation.LastName;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@ADDRESS_LINE1", SqlDbType.VarChar);
                parm.Value = patientInformation.AddressLine1.ToUpper().Trim ();
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@ADDRESS_LINE2", SqlDbType.VarChar);
                parm.Value = patientInformation.AddressLine2;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@CITY", SqlDbType.VarChar);
                parm.Value = patientInformation.City;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@STATE", SqlDbType.VarChar);
                parm.Value = patientInformation.State;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@ZIP_CODE", SqlDbType.VarChar);
                parm.Value = patientInformation.ZipCode;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@PHONE_NUMBER", SqlDbType.VarChar);
                parm.Value = patientInformation.PhoneNumber;
                comm.Parameters.Add(parm);

                // SqlDbType.Date stores only the date part, so any time of day in DateOfBirth or
                // EffectiveDate is dropped.
                parm = new SqlParameter("@DATE_OF_BIRTH", SqlDbType.Date);
                parm.Value = patientInformation.DateOfBirth;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@EFFECTIVE_DATE", SqlDbType.Date);
                parm.Value = patientInformation.EffectiveDate;
                comm.Parameters.Add(parm);


                // Execute the SQL insert statement
                comm.ExecuteNonQuery();

                // The ID is found by medical ID, which is why the value is normalized the same way
                // as the inserted one. ExecuteScalar returns the first column of the first
                // matching row.
                sqlCmd =  "SELECT PATIENT_ID FROM PATIENT WHERE MEDICAL_ID = @MEDICAL_ID";

                // Get the patient's ID
                SqlCommand comm1 = new SqlCommand();
                comm1.CommandType = CommandType.Text;
                comm1.Connection = conn;
                comm1.CommandText = sqlCmd;

                // Add Parameters
                SqlParameter parm1;
                parm1 = new SqlParameter("@MEDICAL_ID", SqlDbType.VarChar);
                parm1.Value = patientInformation.MedicalID.ToUpper().Trim ();
                comm1.Parameters.Add(parm1);

                // Convert.ToInt64 turns a null scalar, meaning no matching row, into 0.
                patientInformation.PatientID = Convert.ToInt64 (comm1.ExecuteScalar ());

                // Close the connection
                conn.Close();

                messages = new List<string>();
                messages.Add("Patient has been added.");

                returnStatus = true;
                returnErrorMessage = "";
                returnMessages = messages;
                return patientInformation;
            }
            catch (Exception e)
            {
                // On an exception the text appears both in returnErrorMessage and as the single
                // entry in returnMessages.
                messages = new List<string>();
                messages.Add(e.Message);
                returnStatus = false;
                returnErrorMessage = e.Message;
                returnMessages = messages;
                return patientInformation;
            }

        }
        #endregion

        #region UpdatePatient


        // *****************************************************************************
        //
        // Method:      UpdatePatient
        //
        // Purpose:     Updates an existing patient in the database.
        //
        // *****************************************************************************

        public Patient UpdatePatient(Patient patientInformation, out bool returnStatus, out List<string> returnMessages)
        {
            // Follows the same format, validate and write sequence as AddPatient, but issues an
            // UPDATE keyed on PatientID. With no error-message out parameter, every failure text
            // reaches the caller inside returnMessages. It checks returnStatus from
            // ValidatePatient before the validity result.
            StringBuilder sb;
            string sqlCmd;
            List<string>messages;
            string returnErrorMessage;

            try
            {
                sb = new StringBuilder();

                // Format the patient data.
                FormatPatientData(ref patientInformation, out returnStatus, out returnErrorMessage);

                // Validate the patient data
                bool valid = ValidatePatient(patientInformation, out messages, out returnStatus, out returnErrorMessage);

                // A failed duplicate lookup or validation exception ends here. Its error text is
                // appended so it appears in returnMessages.
                if (!returnStatus)
                {
                    returnStatus = false;
                    messages.Add(returnErrorMessage);
                    returnMessages = messages;
                    return patientInformation;
                }

                if (!valid)
                {
                    returnStatus = false;
                    returnMessages = messages;
                    return patientInformation;
                }

                // PatientID is used only in the WHERE clause. Every other column is overwritten,
                // including with empty strings that FormatPatientData made from null fields.
                sb.Append("UPDATE PATIENT SET ");
                sb.Append(" MEDICAL_ID = @MEDICAL_ID,");
                sb.Append(" SOCIAL_SECURITY_NUMBER = @SOCIAL_SECURITY_NUMBER,");
                sb.Append(" FIRST_NAME = @FIRST_NAME,");
                sb.Append(" LAST_NAME = @LAST_NAME,");
                sb.Append(" ADDRESS_LINE1 = @ADDRESS_LINE1,");
                sb.Append(" ADDRESS_LINE2 = @ADDRESS_LINE2,");
                sb.Append(" CITY = @CITY,");
                sb.Append(" STATE = @STATE,");
                sb.Append(" ZIP_CODE = @ZIP_CODE,");
                sb.Append(" PHONE_NUMBER = @PHONE_NUMBER, ");
                sb.Append(" DATE_OF_BIRTH = @DATE_OF_BIRTH, ");
                sb.Append(" EFFECTIVE_DATE = @EFFECTIVE_DATE ");
                sb.Append(" WHERE PATIENT_ID = @PATIENT_ID ");

                sqlCmd = sb.ToString();

                // Create connection 
                SqlConnection conn = CreateConnection(out returnStatus, out returnErrorMessage);

                // Construct a command
                SqlCommand comm = new SqlCommand();
                comm.CommandType = CommandType.Text;
                comm.Connection = conn;
                comm.CommandText = sqlCmd;

                // Add Parameters
                SqlParameter parm;

                // Parameters bind by name, so adding @PATIENT_ID first does not need to match its
                // position in the SQL text.
                parm = new SqlParameter("@PATIENT_ID", SqlDbType.BigInt);
                parm.Value = patientInformation.PatientID;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@MEDICAL_ID", SqlDbType.VarChar);
                parm.Value = patientInformation.MedicalID;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@SOCIAL_SECURITY_NUMBER", SqlDbType.VarChar);
                parm.Value = patientInformation.SocialSecurityNumber;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@FIRST_NAME", SqlDbType.VarChar);
                parm.Value = patientInformation.FirstName;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@LAST_NAME", SqlDbType.VarChar);
                parm.Value = patientInformation.LastName;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@ADDRESS_LINE1", SqlDbType.VarChar);
                parm.Value = patientInformation.AddressLine1;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@ADDRESS_LINE2", SqlDbType.VarChar);
                parm.Value = patientInformation.AddressLine2;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@CITY", SqlDbType.VarChar);
                parm.Value = patientInformation.City;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@STATE", SqlDbType.VarChar);
                parm.Value = patientInformation.State;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@ZIP_CODE", SqlDbType.VarChar);
                parm.Value = patientInformation.ZipCode;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@PHONE_NUMBER", SqlDbType.VarChar);
                parm.Value = patientInformation.PhoneNumber;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@DATE_OF_BIRTH", SqlDbType.Date);
                parm.Value = patientInformation.DateOfBirth;
                comm.Parameters.Add(parm);

                parm = new SqlParameter("@EFFECTIVE_DATE", SqlDbType.Date);
                parm.Value = patientInformation.EffectiveDate;
                comm.Parameters.Add(parm);


                // Execute the SQL update statement
                comm.ExecuteNonQuery();

                // Close the connection
                conn.Close();

                messages = new List<string>();
                messages.Add("Patient has been updated.");

                returnStatus = true;
                returnErrorMessage = "";
                returnMessages = messages;
                return patientInformation;
            }
            catch (Exception e)
            {
                // The catch reports only through returnMessages and returnStatus, since this
                // method has no error-message out parameter.
                messages = new List<string>();
                returnStatus = false;
                messages.Add(e.Message);
                returnMessages = messages;
                return patientInformation;
            }

        }
        #endregion

        #region PatientSearch



        // *****************************************************************************
        //
        // Method:      PatientSearch
        //
        // Purpose:     Searches the database for patients given search criteria.
        //              Note: This method acts as a wrapper for the GetPatients method.
        //              It is responsible for paging.  The GetPatients method makes 
        //              a database call to retrieve ALL patients that meet the search
        //              criteria.
        //
        // *****************************************************************************

        public List<Patient> PatientSearch(Patient patientSearchValues, long currentPageNumber, long pageSize,
            string sortBy, string sortAscendingDescending,
             out long totalRows, out long totalPages,
            out bool returnStatus, out string returnErrorMessage)
        {
            // Fetches every matching row through GetPatients, computes the totals, then walks the
            // rows to keep those on currentPageNumber, counted from 1. Example: 25 rows with
            // pageSize 10 gives totalRows 25 and totalPages 3, and page 3 holds rows 21–25
            // (indexes 20–24). A pageSize of 0 makes Math.DivRem throw, which lands in the catch
            // and returns an empty list with returnStatus false.
            try
            {
                totalPages = 0;
                totalRows = 0;

                List<Patient> patients = new List<Patient>();

                // Locate the patients that meet the search criteria.
                DataTable dt = GetPatients(patientSearchValues, sortBy, sortAscendingDescending, out returnStatus, out returnErrorMessage);

                // When GetPatients fails, the list is empty, the totals stay 0 and its error text
                // is passed through.
                if (!returnStatus)
                {
                    return patients;
                }

                totalRows = dt.Rows.Count;

                totalPages = 0;
                long remaining;
                // Ceiling division: a partial last page counts as a page. 20 rows with pageSize 10
                // leaves remainder 0 and gives 2 pages. 21 rows leaves remainder 1 and gives 3
                // pages. 0 rows gives 0 pages.
                Math.DivRem(totalRows, pageSize, out remaining);

                if (remaining > 0)
                    totalPages = totalRows / pageSize + 1;
                else
                    totalPages = totalRows / pageSize;

                // pageRowCounter is the row's position within its page. pageCounter is the page
                // that row belongs to, starting at 1.
                long pageRowCounter = 0;
                long pageCounter = 1;

                // Loop through the search results and only add rows to the
                // list that are on the current page.  For example, if the total
                // number of rows returned is 25 and the page size is 10, the 
                // current page is 1, then only add rows for this page.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Make sure the page counter does not exceed the page size.
                    // If it does, the current page stays the same, but a new page
                    // is created.
                    pageRowCounter++;

                    // Once the counter passes pageSize, the row opens the next page. With pageSize
                    // 10, the 11th row sets pageCounter to 2 and pageRowCounter to 1.
                    if (pageRowCounter > pageSize)
                    {
                        pageCounter++;
                        pageRowCounter = 1;
                    }

                    // If the current page the user is on was found, save the values
                    // in a dynamic list.
                    if (currentPageNumber == pageCounter)
                    {
                        // Search results copy only the ID, names, medical ID and SSN; the address
                        // and date fields stay as constructed. ToString turns a DBNull value into
                        // an empty string.
                        Patient p = new Patient();

                        p.PatientID = Convert.ToInt64(dt.Rows[i]["Patient_ID"]);
                        p.FirstName = dt.Rows[i]["First_Name"].ToString();
                        p.LastName = dt.Rows[i]["Last_Name"].ToString();
                        p.MedicalID = dt.Rows[i]["Medical_ID"].ToString();
                        p.SocialSecurityNumber = dt.Rows[i]["Social_Security_Number"].ToString();

                        patients.Add(p);

                        // Returns as soon as a full page is collected, so later rows are not
                        // scanned. A partial last page ends with the loop. A page number below 1
                        // or above totalPages gives an empty list with success status.
                        if (patients.Count == pageSize)
                        {
                            returnErrorMessage = "";
                            returnStatus = true;
                            return patients;
                        }
                    }
                }

                returnErrorMessage = "";
                returnStatus = true;
                return patients;
            }
            catch (Exception e)
            {
                returnErrorMessage = e.Message;
                returnStatus = false;
                totalPages = 0;
                totalRows = 0;

                List<Patient> patients = new List<Patient>();
                return patients;
            }
        }

        /// <summary>
        /// Builds a SELECT with one AND-joined filter per non-null search field, adds an ORDER BY
        /// chosen from fixed column names, and returns the whole result table. It returns null when
        /// the connection fails, and an empty DataTable when anything else throws. PatientSearch
        /// uses the table only after checking returnStatus.
        /// </summary>
        private DataTable GetPatients(Patient patientSearchValues, string sortBy, string sortAscendingDescending,
            out bool returnStatus, out string returnErrorMessage)
        {
            StringBuilder sb;
            string temp;
            DataSet ds;
            string sqlCmd;

            try
            {
                // Construct the SQL Script
                sb = new StringBuilder();
                // sb1 collects the filter clauses. Each ends with " AND ", so clauses can be
                // appended without tracking which one comes first.
                StringBuilder sb1 = new StringBuilder();
                ds = new DataSet();

                // Create connection 
                SqlConnection conn = CreateConnection(out returnStatus, out returnErrorMessage);

                // Do not continue if the connection could not be made.
                if (!returnStatus)
                    return null;

                // Construct a command
                SqlCommand comm = new SqlCommand();
                comm.CommandType = CommandType.Text;
                comm.Connection = conn;

                // Construct the SELECT statement for searching the database.
                SqlParameter parm;

                sb.Append("SELECT * FROM PATIENT ");

                // Null means the field is not searched. An empty string still adds a clause and
                // becomes LIKE '%', which matches every non-null name.
                if (patientSearchValues.FirstName != null)
                {
                    sb1.Append(" FIRST_NAME LIKE @FIRST_NAME AND ");

                    parm = new SqlParameter("@FIRST_NAME", SqlDbType.VarChar);
                    // Names are prefix matches: " sm" becomes "SM%", matching SMITH and SMALL.
                    parm.Value = patientSearchValues.FirstName.ToUpper().Trim() + "%";
                    comm.Parameters.Add(parm);
                }

                if (patientSearchValues.LastName != null)
                {
                    sb1.Append(" LAST_NAME LIKE @LAST_NAME AND ");

                    parm = new SqlParameter("@LAST_NAME", SqlDbType.VarChar);
                    parm.Value = patientSearchValues.LastName.ToUpper().Trim() + "%";
                    comm.Parameters.Add(parm);
                }

                // IDs are exact matches. The medical ID is uppercased like stored values, while
                // the SSN is only trimmed.
                if (patientSearchValues.MedicalID != null)
                {
                    sb1.Append(" MEDICAL_ID = @MEDICAL_ID AND ");

                    parm = new SqlParameter("@MEDICAL_ID", SqlDbType.VarChar);
                    parm.Value = patientSearchValues.MedicalID.ToUpper().Trim();
                    comm.Parameters.Add(parm);
                }

                if (patientSearchValues.SocialSecurityNumber != null)
                {
                    sb1.Append(" SOCIAL_SECURITY_NUMBER = @SOCIAL_SECURITY_NUMBER AND ");

                    parm = new SqlParameter("@SOCIAL_SECURITY_NUMBER", SqlDbType.VarChar);
                    parm.Value = patientSearchValues.SocialSecurityNumber.Trim();
                    comm.Parameters.Add(parm);
                }

                if (sb1.Length > 0)
                {
                    // Removes the final " AND ", five characters, from the last clause. With only
                    // a last name given, " LAST_NAME LIKE @LAST_NAME AND " becomes " LAST_NAME
                    // LIKE @LAST_NAME".
                    temp = sb1.ToString().Substring(0, sb1.Length - 5);
                    sb.Append(" WHERE " + temp);
                }

                // Add the sort columns here.  If the sortBy is dynamic, the the value
                // needs to be checked first, otherwise, use the default sort criteria.
                if (sortBy == "LastName")
                    sb.Append(" ORDER BY LAST_NAME ");
                else if (sortBy == "FirstName")
                    sb.Append(" ORDER BY FIRST_NAME ");
                else if (sortBy == "MedicalID")
                    sb.Append(" ORDER BY MEDICAL_ID ");
                else if (sortBy == "SocialSecurityNumber")
                    sb.Append(" ORDER BY SOCIAL_SECURITY_NUMBER ");
                else
                    sb.Append(" ORDER BY LAST_NAME ");

                // Only the exact string "DESC" reverses the order. Any other value, including
                // "desc" or null, keeps the default ascending order.
                if (sortAscendingDescending == "DESC")
                {
                    sb.Append(" DESC ");
                }

                // sortBy is mapped to fixed column names rather than copied into the SQL, so
                // unknown values fall back to LAST_NAME. Caller text enters the command only
                // through parameters.
                sqlCmd = sb.ToString();

                // Construct the SQL SELECT statement.
                comm.CommandText = sqlCmd;

                // Fill the data set
                SqlDataAdapter adapter = new SqlDataAdapter(comm);
                adapter.Fill(ds, "Patients");

                // Close the connection
                conn.Close();

                returnErrorMessage = "";
                returnStatus = true;
                // Tables[0] is the Patients table that Fill just created. It holds all matching
                // rows, which PatientSearch then pages in memory.
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                // Failure returns an empty table rather than null. The caller is expected to stop
                // on returnStatus.
                returnStatus = false;
                returnErrorMessage = e.Message;

                DataTable dt = new DataTable();
                return dt;
            }
        }
        #endregion

        #region CreateConnection


        // *****************************************************************************
        // Routine:   CreateConnection
        //
        // Purpose:   Creates a new SQL Server database connection.
        // *****************************************************************************


        public SqlConnection CreateConnection(out bool returnStatus, out string returnErrorMessage)
        {
            // Reads the connection string from the appSettings entry DemoDatabase and returns an
            // opened connection. On failure it returns a new, unopened SqlConnection with
            // returnStatus false. Callers other than GetPatients go on to use it, so their next
            // command throws and their catch reports that exception's message.
            try
            {
                // Get the connection string from the configuration file.
                string connectionString = ConfigurationManager.AppSettings["DemoDatabase"];

                // Open up a connection to the database server.
                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = connectionString;
                // If the appSettings key is absent, the connection string is null and Open throws,
                // which lands in the catch below.
                conn.Open();

                returnErrorMessage = "";
                returnStatus = true;

                // Return the connection to the calling program.
                return conn;
            }
            catch (Exception e)
            {
                returnErrorMessage = e.Message;
                returnStatus = false;
                SqlConnection conn = new SqlConnection();
                return conn;
            }
        }
        #endregion

    }
}
