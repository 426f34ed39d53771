namespace DataModels
{
    /// <summary>
    /// A state of the US, for the state list of the patient form.
    /// </summary>
    public class States
    {
        /// <summary>
        /// UtilitiesBLL.GetStates returns these for the state list, and the test expects 51.
        /// </summary>
        private string _stateCode;
        private string _stateName;

        public string StateCode
        {
            get { return _stateCode; }
            set { _stateCode = value; }
        }

        public string StateName
        {
            get { return _stateName; }
            set { _stateName = value; }
        }
    }
}
