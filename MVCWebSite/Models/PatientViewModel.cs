using System.Collections.Generic;
using System.Reflection;
using WelsaTra;
using DataModels;

namespace MVCWebSite.Models
{
    /// <summary>
    /// Begin ViewModels
    /// Entities declared as ViewModels. 
    /// These view models will be passed to the appropriate views.
    /// </summary>
    public class PatientViewModel : Patient
    {
        private long _currentPageNumber;
        private long _pageSize;
        private long _totalPages;
        private long _totalRows;
        private List<string> _returnMessage;
        private bool _returnStatus;
        private string _sortBy;
        private string _sortDirection;

        public long CurrentPageNumber {
            get { return _currentPageNumber; }
            set { _currentPageNumber = value; }
        }

        public long PageSize {
            get { return _pageSize; }
            set { _pageSize = value; }
        }

        /// <summary>
        /// Nothing here computes TotalPages from TotalRows and PageSize, so whoever sets them must
        /// keep the three consistent.
        /// </summary>
        public long TotalPages {
            get { return _totalPages; }
            set { _totalPages = value; }
        }

        public long TotalRows {
            get { return _totalRows; }
            set { _totalRows = value; }
        }

        /// <summary>
        /// No initializer, so this is null until a list is assigned; adding a message first throws.
        /// </summary>
        public List<string> ReturnMessage
        {
            get { return _returnMessage; }
            set { _returnMessage = value; }
        }

        public bool ReturnStatus
        {
            get { return _returnStatus; }
            set { _returnStatus = value; }
        }

        public string SortBy
        {
            get { return _sortBy; }
            set { _sortBy = value; }
        }

        /// <summary>
        /// The public name differs from its backing field _sortDirection, and binding and
        /// reflection see only SortAscendingDescending.
        /// </summary>
        public string SortAscendingDescending
        {
            get { return _sortDirection; }
            set { _sortDirection = value; }
        }

        // This method has been added to the ViewModel for reinstantiating the ViewModel in
        // manner other than the "UpdateModel" method.

        /// <summary>
        /// This method is utilized to move fields form one entities to another.
        /// The "from" parameter typically will be a custom BL object (from the BLL layer).
        /// This parameter will have fields copied to the current object.
        /// The entity setting the parameters must inherit from the "this" object.
        /// Example:
        /// myFeeViewModel.UpdateViewModel(myFeeBL,typeof(Fee).GetProperties());
        /// </summary>
        /// <param name="fromRecord">Model fields retrieved from the database, typically a custom entity from the BLL layer</param>
        /// <param name="fromFields">The fields that will be copied from the parameter (i.e., fromRecord)</param>

        public void UpdateViewModel(object fromRecord, PropertyInfo[] fromFields)
        {
            // This instance is the target, so fromFields should name properties this type has,
            // such as those inherited from Patient.
            UtilitiesBLL.SetProperties(fromFields, fromRecord, this);
        }

    }

}
