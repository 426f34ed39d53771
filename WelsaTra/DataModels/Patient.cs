/*
 * Holds one patient's identifiers, name, address, phone and two dates as plain fields, each
 * exposed by a get/set property that stores and returns the value unchanged, with no checks or
 * conversion.
 */
using System;

namespace DataModels
{
    /// <summary>
    /// A patient record as stored in the PATIENT table.
    /// </summary>
    public class Patient
    {
        /// <summary>
        /// A new Patient starts with 0 here and null in every string field until a caller sets
        /// them.
        /// </summary>
        private long _patientID;
        private string _medicalID;
        private string _socialSecurityNumber;
        private string _firstName;
        private string _lastName;
        private string _addressLine1;
        private string _addressLine2;
        private string _city;
        private string _state;
        private string _zipCode;
        private string _phoneNumber;
        /// <summary>
        /// These two strings are kept apart from the DateTime fields below, and no code here
        /// converts between them, so a caller that wants both forms to agree must set each one
        /// itself.
        /// </summary>
        private string _patientDateOfBirth;
        private string _patientEffectiveDate;
        /// <summary>
        /// Unset DateTime fields read as DateTime.MinValue, not null, so this class alone cannot
        /// tell an absent date from that value.
        /// </summary>
        private DateTime _dateOfBirth;
        private DateTime _effectiveDate;

        public long PatientID
        {
            get { return _patientID; }
            set { _patientID = value; }
        }

        public string MedicalID
        {
            get { return _medicalID; }
            set { _medicalID = value; }
        }

        public string SocialSecurityNumber
        {
            get { return _socialSecurityNumber; }
            set { _socialSecurityNumber = value; }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; }
        }

        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; }
        }

        public string AddressLine1
        {
            get { return _addressLine1; }
            set { _addressLine1 = value; }
        }

        public string AddressLine2
        {
            get { return _addressLine2; }
            set { _addressLine2 = value; }
        }

        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        public string State
        {
            get { return _state; }
            set { _state = value; }
        }

        public string ZipCode
        {
            get { return _zipCode; }
            set { _zipCode = value; }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; }
        }

        /// <summary>
        /// Setting this does not parse or update DateOfBirth.
        /// </summary>
        public string PatientDateOfBirth
        {
            get { return _patientDateOfBirth; }
            set { _patientDateOfBirth = value; }
        }

        /// <summary>
        /// Likewise independent of EffectiveDate: the two can hold different dates.
        /// </summary>
        public string PatientEffectiveDate
        {
            get { return _patientEffectiveDate; }
            set { _patientEffectiveDate = value; }
        }

        public DateTime DateOfBirth
        {
            get { return _dateOfBirth; }
            set { _dateOfBirth = value; }
        }

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { _effectiveDate = value; }
        }
    }
}
