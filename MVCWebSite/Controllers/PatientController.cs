using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.HtmlControls;
using WelsaTra;
using DataModels;
using MVCWebSite.Models;


namespace MVCWebSite.Controllers
{
    /// <summary>
    /// Serves the patient maintenance page and answers its AJAX calls. Each action binds a fresh
    /// PatientViewModel from the posted form and passes the work to PatientBLL.
    /// </summary>
    public class PatientController : Controller
    {
        //
        // GET: /Patient/DisplayPatientMaintenance

        public ActionResult DisplayPatientMaintenance()
        {
            // The page opens with no search results: zero pages, zero rows and page number 0.
            PatientViewModel model = new PatientViewModel();

            model.TotalPages = 0;
            model.TotalRows = 0;
            model.CurrentPageNumber = 0;

            //Add the view model to the ViewData dictionary
            ViewData.Model = model;

            // Needed if there is code that has retrieval from a configuration file
            string applicationName = ConfigurationManager.AppSettings["ApplicationName"];

            ViewData["ApplicationName"] = applicationName;
 
            ViewData["States"] = UtilitiesBLL.GetStates();

return View("PatientMaintenance");
        }

        /// <summary>
        /// This function is used to search for patient records based on criteria
        /// </summary>
        /// <returns></returns>
        public PartialViewResult PatientSearch()
        {
            // Because we are using AJAX JSON calls, we shouldn't need optional fields in the parameter list and
            // should always explicitly pass in input parameters into our BLL procedure calls.
            PatientBLL myBLL = new PatientBLL();
            // UpdateModel throws if binding fails. The other actions use TryUpdateModel, which
            // does not throw and leaves unbound fields at their defaults.
            PatientViewModel model = new PatientViewModel();

            //Bind the posted form to the Patient View Model
            UpdateModel(model);

            long totalRowCount;
            long totalPageCount;
            bool returnBool;
            string returnMessage;

            // The posted model doubles as the search criteria, and null fields add no condition.
            // returnBool and returnMessage do not reach the view; on failure the list is empty and
            // both totals are 0.
            var data = myBLL.PatientSearch(model,
                                        model.CurrentPageNumber,
                                        model.PageSize,
                                        model.SortBy,
                                        model.SortAscendingDescending,
                                        out totalRowCount,
                                        out totalPageCount,
                                        out returnBool,
                                        out returnMessage);

            //Add the results list to the ViewData dictionary for the partial views
            ViewData["patients"] = data;

            //Add the view model to the ViewData dictionary
            model.TotalPages = totalPageCount;
            model.TotalRows = totalRowCount;
            ViewData.Model = model;

            return PartialView("PatientSearchResults");
        }

        /// <summary>
        /// This function is used to add a patient record
        /// </summary>
        /// <returns></returns>
		public JsonResult AddPatient()
        {
            //Perform record insert
            PatientBLL myBLL = new PatientBLL();
            PatientViewModel model = new PatientViewModel();
            bool returnStatus;
            string returnMessage;
            List<string> databaseMessages;

            // Fields missing from the form stay null, and validation reports the required ones.
            TryUpdateModel(model);

            // The returned Patient carries the new PatientID and the trimmed, uppercased fields,
            // and copying it back sends them to the page. When the add is rejected, it is the
            // posted data with PatientID unchanged.
            Patient data = myBLL.AddPatient(model,
                                          out databaseMessages,
                                          out returnStatus,
                                          out returnMessage);

            //Update the view model with the record just inserted
            model.UpdateViewModel(data, typeof (Patient).GetProperties());
            
            //Update the status/error message
            model.ReturnMessage = databaseMessages;
            model.ReturnStatus = returnStatus;

            // Json without a request behavior answers POST only; a GET to these actions is
            // refused.
            return Json(model);
          }

        /// <summary>
        /// This function is used to update a patient record
        /// </summary>
        /// <returns></returns>
        public JsonResult UpdatePatient()
        {
            //Perform record update
            PatientBLL myBLL = new PatientBLL();
            PatientViewModel model = new PatientViewModel();

             bool returnStatus;
            List<string> databaseMessages;

            TryUpdateModel(model);
            // PatientID must be posted. It picks the row to update and keeps that row out of the
            // duplicate check.
            Patient data = myBLL.UpdatePatient(model,
                                                out returnStatus,
                                                out databaseMessages);

            //Update the view model with the record just updated
            model.UpdateViewModel(data, typeof(Patient).GetProperties());

            //Update the status/error message
            model.ReturnMessage = databaseMessages;
            model.ReturnStatus = returnStatus;

            //Needed because the view supplies a binding between the GET call for the patient information
            //and the JSON result. View wants a formatted date.
            model.PatientDateOfBirth = UtilitiesBLL.FormatDate(model.DateOfBirth);

            return Json(model);
        }

        /// <summary>
        /// This function is used to retrieve information for a single patient
        /// </summary>
        /// <returns></returns>
        public JsonResult GetPatientInformation()
        {
            //Perform record retrieval
            PatientBLL myBLL = new PatientBLL();
            PatientViewModel model = new PatientViewModel();
            // Only PatientID is used. A missing or unknown ID makes the lookup fail, which returns
            // ReturnStatus false and an empty patient.
            TryUpdateModel(model);

            bool returnStatus;
            string returnMessage;
            List<string> databaseMessages;

            Patient results = myBLL.GetPatientInformation(
                                                            model.PatientID,                                                              
                                                            out returnStatus,
                                                            out returnMessage,
                                                            out databaseMessages
                                                            );
                                                                      
                                                                                                 

            //Update the view model with the patient record information
            model.UpdateViewModel(results, typeof(Patient).GetProperties());

            //Update the status/error message
            model.ReturnMessage = databaseMessages;
            model.ReturnStatus = returnStatus;

            //Needed because the view supplies a binding between the GET call for the patient information
            //and the JSON result. View wants a formatted date.
            model.PatientDateOfBirth = UtilitiesBLL.FormatDate(model.DateOfBirth);
            model.PatientEffectiveDate = UtilitiesBLL.FormatDate(model.EffectiveDate);

            return Json(model);
        }
        

        /// <summary>
        /// Refills PATIENT from the rows read over the LorvotoDatabase connection. The DELETE and
        /// the inserts go over the DemoDatabase connection.
        /// </summary>
        private void LoadTestData()
        {

            Patient myData= new Patient();
            SqlConnection lookupcon = new SqlConnection();
            // This reads the connectionStrings section, while PatientBLL.CreateConnection reads
            // the appSettings entry of the same name.
            lookupcon.ConnectionString = ConfigurationManager.ConnectionStrings["DemoDatabase"].ToString();
            lookupcon.Open();

            SqlConnection testcon = new SqlConnection();
            testcon.ConnectionString = ConfigurationManager.ConnectionStrings["LorvotoDatabase"].ToString();
            testcon.Open();


            string lookupsql = "SELECT * FROM PATIENT";

            SqlCommand lookupcmd = new SqlCommand();
            lookupcmd.CommandText = lookupsql;
            lookupcmd.Connection = testcon;
            SqlDataAdapter daData = new SqlDataAdapter(lookupcmd);
            DataSet patients = new DataSet();

            daData.Fill(patients, "Patients");
    
           SqlCommand insertCmd= new SqlCommand();
           insertCmd.Connection = lookupcon;
            insertCmd.CommandText = "DELETE FROM PATIENT";
           // Every row of PATIENT on that connection is deleted before the copy.
           insertCmd.ExecuteNonQuery();

            for (int ctrLoop=0; ctrLoop < patients.Tables[0].Rows.Count-1; ctrLoop++)
            {

                StringBuilder insertSQL = new StringBuilder();
                insertSQL.Append("INSERT INTO PATIENT ");
                insertSQL.Append("(Medical_id,Social_security_number,first_name,last_name,date_of_birth,phone_number,address_line1,");
                insertSQL.Append("address_line2,city,state,zip_code) values (");

                DataRow aRow = patients.Tables[0].Rows[ctrLoop];

                string LName = System.Convert.ToString(aRow["Last_Name"]).Trim();
                string PatientID = System.Convert.ToString(aRow["Medical_Number"]).Trim();
                int PatientIntID;
                int.TryParse(PatientID, out PatientIntID);
                string FName = System.Convert.ToString(aRow["First_Name"]).Trim();
                // A row is skipped unless the last name has no space, the first name has more than
                // 4 characters, and the medical number is 6 characters that parse to a positive
                // integer.
                if(LName.Contains(" ") || (PatientID.Length != 6) || FName.Length <= 4 || (PatientIntID <= 0))
                {
                    continue;
                }

                insertSQL.Append("@MedicalId,");
                insertSQL.Append("@SocialSecurityNumber,");
                insertSQL.Append("@FirstName,");
                insertSQL.Append("@LastName,");
                insertSQL.Append("NULL,");
                insertSQL.Append("NULL,");
                insertSQL.Append("NULL,");
                insertSQL.Append("NULL,");
                insertSQL.Append("NULL,");
                insertSQL.Append("NULL,");
                insertSQL.Append("NULL)");

                lookupsql = insertSQL.ToString();

                insertCmd.CommandText = lookupsql;
                // The same command runs for every row, so the previous row's parameters must be
                // removed before they are added again.
                insertCmd.Parameters.Clear();
                insertCmd.Parameters.AddWithValue("@MedicalId", System.Convert.ToString(aRow["Medical_Number"]));
                // Built from the last three characters followed by the whole medical number, so
                // 123456 gives 456123456. The length check above keeps Substring(3,3) in range.
                insertCmd.Parameters.AddWithValue("@SocialSecurityNumber", PatientID.Substring(3,3)+System.Convert.ToString(aRow["Medical_Number"]));
                insertCmd.Parameters.AddWithValue("@FirstName", System.Convert.ToString(aRow["First_Name"]).ToUpper());
                insertCmd.Parameters.AddWithValue("@LastName", System.Convert.ToString(aRow["Last_Name"]).ToUpper());
                insertCmd.ExecuteNonQuery();
            }
            lookupcon.Close();
            testcon.Close();

           
        }
    }
}
