using System;
using NUnit.Framework;
using DataModels;
using MvcContrib.TestHelper;
using MVCWebSite.Controllers;
using MVCWebSite.Models;
using System.Web.Mvc;
using System.Collections.Generic;
using WelsaTra;

namespace CodeProjectUnitTests
{
	//***************************************************************
	// Test_DisplayPatientMaintenance
	//***************************************************************
	// This is a unit test for the DisplayPatientMaintenance method in
	// the PatientController class. This unit test uses the
	// TestControllerBuilder class, which is a member of the
	// MvcContrib.TestHelper
	//***************************************************************
	[TestFixture]
	public class UnitTests
	{
		/// <summary>
		/// Needs the ApplicationName app setting and the state data that UtilitiesBLL.GetStates
		/// reads, since the asserts below compare exact values.
		/// </summary>
		[Test]
		public void Test_DisplayPatientMaintenance()
		{
			TestControllerBuilder TCB = new TestControllerBuilder();
			PatientController PC = TCB.CreateController<PatientController>();

			// The casts fail at once if the action returns a different result type or view model.
			ViewResult VR = (ViewResult)PC.DisplayPatientMaintenance();
			PatientViewModel PVM = (PatientViewModel)VR.ViewData.Model;

			List<States> SL = (List<States>)PC.ViewData["States"];
			string ApplicationName = Convert.ToString(PC.ViewData["ApplicationName"]);

			Assert.AreEqual(PVM.CurrentPageNumber, 0);
			// The test expects GetStates to return 51 entries and the ApplicationName setting to
			// hold this exact text.
			Assert.AreEqual(SL.Count, 51);
			Assert.AreEqual(ApplicationName, "My CodeProject Application");
		}

		//***************************************************************
		// Test_AddPatient
		//***************************************************************
		// This is a unit test for the AddPatient method in the
		// PatientController class. This unit test uses the
		// TestControllerBuilder class, which is a member of the
		// MvcContrib.TestHelper
		//***************************************************************
		[Test]
		public void Test_AddPatient()
		{
			TestControllerBuilder TCB = new TestControllerBuilder();
			// One fresh ID serves as both the medical ID and the social security number, so the
			// duplicate check in ValidatePatient finds neither one in the table.
			string GeneratedID = GenerateUniqueID();

			TCB.Form["MedicalID"] = GeneratedID;
			TCB.Form["SocialSecurityNumber"] = GeneratedID;
			TCB.Form["FirstName"] = "William";
			TCB.Form["LastName"] = "Gates";
			TCB.Form["AddressLine1"] = "Microsoft Corporation";
			TCB.Form["AddressLine2"] = "One Microsoft Way";
			TCB.Form["City"] = "Redmond";
			TCB.Form["State"] = "WA";
			TCB.Form["ZipCode"] = "98052-7329";
			TCB.Form["PhoneNumber"] = "(425)882-8080";
			// DateOfBirth binds to the DateTime that the insert stores, and PatientDateOfBirth to
			// the text that validation checks. Both must be posted.
			TCB.Form["DateOfBirth"] = "10/28/1955";
			TCB.Form["PatientDateOfBirth"] = "10/28/1955";
			TCB.Form["EffectiveDate"] = "01/01/1975";
			TCB.Form["PatientEffectiveDate"] = "01/01/1975";

			PatientController PC = TCB.CreateController<PatientController>();

			JsonResult JR = PC.AddPatient();

			// JsonResult.Data holds the PatientViewModel. Reading it through dynamic avoids the
			// cast.
			dynamic dynamicJson;
			dynamicJson = JR.Data;
			
			Assert.AreEqual(dynamicJson.ReturnStatus, true);
			// PatientID comes from the lookup by medical ID after the insert. A value of 0 would
			// mean no row was found.
			Assert.Greater(dynamicJson.PatientID, 0);
		}
		//***************************************************************
		// Test_PatientSearch
		//***************************************************************
		// Searches by a last name prefix through the PatientSearch method
		// of the PatientController class: the partial view gets the first
		// page of patients, the total rows and the pages, rounded up.
		//***************************************************************
		[Test]
		public void Test_PatientSearch()
		{
			string LastName = AddFourPatients();

			// Sorted ascending by first name at 3 per page, page 1 holds A, B and C. The 4 rows
			// give 4 / 3 = 1 remainder 1, so 2 pages.
			PartialViewResult PVR = Search(LastName, "ASC", 3, 1);
			PatientViewModel PVM = (PatientViewModel)PVR.ViewData.Model;

			Assert.AreEqual("PatientSearchResults", PVR.ViewName);
			Assert.AreEqual(new[] { "A", "B", "C" }, FirstNames((List<Patient>)PVR.ViewData["patients"]));
			Assert.AreEqual(4, PVM.TotalRows);
			Assert.AreEqual(2, PVM.TotalPages);
		}

		//***************************************************************
		// Test_PatientSearch_SecondPageDescending
		//***************************************************************
		// Page 2 holds the rows after the first page, in descending order,
		// and rows that fill their pages exactly add no page.
		//***************************************************************
		[Test]
		public void Test_PatientSearch_SecondPageDescending()
		{
			string LastName = AddFourPatients();

			// Sorted descending the order is D, C, B, A, so at 2 per page, page 2 holds B and A. 4
			// / 2 leaves no remainder, so there are still 2 pages.
			PartialViewResult PVR = Search(LastName, "DESC", 2, 2);
			PatientViewModel PVM = (PatientViewModel)PVR.ViewData.Model;

			Assert.AreEqual(new[] { "B", "A" }, FirstNames((List<Patient>)PVR.ViewData["patients"]));
			Assert.AreEqual(2, PVM.TotalPages);
		}

		//***************************************************************
		// Test_UpdatePatient
		//***************************************************************
		// Updates a patient through the UpdatePatient method of the
		// PatientController class, keeping its own medical ID and social
		// security number, and reads the changed field back.
		//***************************************************************
		[Test]
		public void Test_UpdatePatient()
		{
			string GeneratedID = GenerateUniqueID();
			long PatientID = AddPatient(GeneratedID, "William", "Gates");

			TestControllerBuilder TCB = PatientForm(GeneratedID, "William", "Gates");
			// Posting the patient's own ID keeps its row out of the duplicate check. Without it,
			// its own medical ID would count as a duplicate and the update would be refused.
			TCB.Form["PatientID"] = PatientID.ToString();
			TCB.Form["City"] = "Seattle";
			PatientViewModel PVM = (PatientViewModel)TCB.CreateController<PatientController>().UpdatePatient().Data;

			bool ReturnStatus;
			string ReturnMessage;
			List<string> Messages;
			// Reads the row straight from the database, so the assert does not depend on the JSON.
			Patient Saved = new PatientBLL().GetPatientInformation(PatientID, out ReturnStatus, out ReturnMessage, out Messages);

			Assert.IsTrue(PVM.ReturnStatus, string.Join(", ", PVM.ReturnMessage));
			// FormatPatientData uppercases every text field before the update.
			Assert.AreEqual("SEATTLE", Saved.City);
		}

		//***************************************************************
		// Test_GetPatientInformation
		//***************************************************************
		// Looks a patient up through the GetPatientInformation method of
		// the PatientController class: the dates come back as MM/dd/yyyy.
		//***************************************************************
		[Test]
		public void Test_GetPatientInformation()
		{
			long PatientID = AddPatient(GenerateUniqueID(), "William", "Gates");

			TestControllerBuilder TCB = new TestControllerBuilder();
			TCB.Form["PatientID"] = PatientID.ToString();
			PatientViewModel PVM = (PatientViewModel)TCB.CreateController<PatientController>().GetPatientInformation().Data;

			Assert.IsTrue(PVM.ReturnStatus);
			// Names are stored uppercased, so the lookup returns GATES.
			Assert.AreEqual("GATES", PVM.LastName);
			Assert.AreEqual("10/28/1955", PVM.PatientDateOfBirth);
			Assert.AreEqual("01/01/1975", PVM.PatientEffectiveDate);
		}

		//***************************************************************
		// Test_ValidatePatient_RequiredFields
		//***************************************************************
		[Test]
		public void Test_ValidatePatient_RequiredFields()
		{
			List<string> Messages = Validate(new Patient());

			// Every field is null, so the four text checks fail, a missing date of birth is
			// accepted, and the effective date fails only as not supplied. Null IDs also skip the
			// duplicate query. The messages follow the order of the checks.
			Assert.AreEqual(new[] { "Medical ID is required", "Social Security Number is required",
				"First Name is required", "Last Name is required", "Effective Date is required." }, Messages);
		}

		//***************************************************************
		// Test_ValidatePatient_InvalidDates
		//***************************************************************
		[Test]
		public void Test_ValidatePatient_InvalidDates()
		{
			string GeneratedID = GenerateUniqueID();
			Patient Invalid = new Patient { MedicalID = GeneratedID, SocialSecurityNumber = GeneratedID,
				FirstName = "William", LastName = "Gates", PatientDateOfBirth = "13/45/1955", PatientEffectiveDate = "someday" };

			// The test expects "someday" to count as supplied but invalid, so no "required"
			// message follows.
			Assert.AreEqual(new[] { "Date Of Birth is invalid", "Effective Date is invalid" }, Validate(Invalid));
		}

		//***************************************************************
		// Test_ValidatePatient_Duplicates
		//***************************************************************
		// A new patient may not share another's medical ID or social
		// security number; a saved patient's own row is no duplicate.
		//***************************************************************
		[Test]
		public void Test_ValidatePatient_Duplicates()
		{
			string GeneratedID = GenerateUniqueID();
			long PatientID = AddPatient(GeneratedID, "William", "Gates");
			string[] Duplicate = { "Duplicate Medical ID and/or Social Security Number" };

			// Either field matching another row is a duplicate, because the query joins the two
			// with OR.
			Patient SameMedicalID = ValidPatient(GeneratedID, "X" + GeneratedID);
			Patient SameSocialSecurityNumber = ValidPatient("X" + GeneratedID, GeneratedID);
			Patient Itself = ValidPatient(GeneratedID, GeneratedID);
			// A saved patient's ID keeps its own row out of the query.
			Itself.PatientID = PatientID;
			Patient Other = ValidPatient(GeneratedID, GeneratedID);
			// Leaving out some other ID still leaves the original row to match.
			Other.PatientID = PatientID + 1;

			Assert.AreEqual(Duplicate, Validate(SameMedicalID));
			Assert.AreEqual(Duplicate, Validate(SameSocialSecurityNumber));
			Assert.IsEmpty(Validate(Itself));
			Assert.AreEqual(Duplicate, Validate(Other));
		}

		//***************************************************************
		// Test_FormatPatientData
		//***************************************************************
		[Test]
		public void Test_FormatPatientData()
		{
			Patient Data = new Patient { FirstName = "  William ", City = "redmond" };
			bool ReturnStatus;
			string ReturnMessage;

			// The patient is passed by ref and rewritten in place. Null text fields become empty
			// strings.
			new PatientBLL().FormatPatientData(ref Data, out ReturnStatus, out ReturnMessage);

			Assert.AreEqual("WILLIAM", Data.FirstName);
			Assert.AreEqual("REDMOND", Data.City);
			Assert.AreEqual("", Data.MedicalID);
			Assert.AreEqual("", Data.PhoneNumber);
		}

		//***************************************************************
		// Helpers of the tests above
		//***************************************************************
		private TestControllerBuilder PatientForm(string MedicalID, string FirstName, string LastName)
		{
			// Fills the required fields and both forms of each date. The medical ID doubles as the
			// social security number, so one fresh ID keeps both unique.
			TestControllerBuilder TCB = new TestControllerBuilder();
			TCB.Form["MedicalID"] = MedicalID;
			TCB.Form["SocialSecurityNumber"] = MedicalID;
			TCB.Form["FirstName"] = FirstName;
			TCB.Form["LastName"] = LastName;
			TCB.Form["DateOfBirth"] = "10/28/1955";
			TCB.Form["PatientDateOfBirth"] = "10/28/1955";
			TCB.Form["EffectiveDate"] = "01/01/1975";
			TCB.Form["PatientEffectiveDate"] = "01/01/1975";
			return TCB;
		}

		/// <summary>
		/// Adds a patient through the controller. If the add is rejected, the test fails at once
		/// and shows the returned messages.
		/// </summary>
		private long AddPatient(string MedicalID, string FirstName, string LastName)
		{
			PatientController PC = PatientForm(MedicalID, FirstName, LastName).CreateController<PatientController>();
			PatientViewModel PVM = (PatientViewModel)PC.AddPatient().Data;
			Assert.IsTrue(PVM.ReturnStatus, string.Join(", ", PVM.ReturnMessage));
			return PVM.PatientID;
		}

		// Adds patients A, B, C and D (added out of order) with one new last name
		// and returns it; the "-" keeps a search of it from finding longer IDs.
		private string AddFourPatients()
		{
			string GeneratedID = GenerateUniqueID();
			// For example, with ID 12 the search "P12-%" cannot match "P123-".
			string LastName = "P" + GeneratedID + "-";
			// The patients are added out of order, so only the ORDER BY can list them as A, B, C,
			// D. The ID plus the first name makes each medical ID distinct; otherwise the
			// duplicate check would refuse all but the first.
			foreach (string FirstName in new[] { "C", "A", "D", "B" })
				AddPatient(GeneratedID + FirstName, FirstName, LastName);
			return LastName;
		}

		/// <summary>
		/// Only LastName is posted as a criterion, so the other search fields bind to null and add
		/// no condition.
		/// </summary>
		private PartialViewResult Search(string LastName, string SortDirection, int PageSize, int Page)
		{
			TestControllerBuilder TCB = new TestControllerBuilder();
			TCB.Form["LastName"] = LastName;
			TCB.Form["SortBy"] = "FirstName";
			TCB.Form["SortAscendingDescending"] = SortDirection;
			TCB.Form["PageSize"] = PageSize.ToString();
			TCB.Form["CurrentPageNumber"] = Page.ToString();
			return TCB.CreateController<PatientController>().PatientSearch();
		}

		private List<string> FirstNames(List<Patient> Patients)
		{
			return Patients.ConvertAll(P => P.FirstName);
		}

		/// <summary>
		/// Sets the required fields and an effective date only, so only the duplicate check can
		/// fail.
		/// </summary>
		private Patient ValidPatient(string MedicalID, string SocialSecurityNumber)
		{
			return new Patient { MedicalID = MedicalID, SocialSecurityNumber = SocialSecurityNumber,
				FirstName = "William", LastName = "Gates", PatientEffectiveDate = "01/01/1975" };
		}

		/// <summary>
		/// Calls ValidatePatient directly, without FormatPatientData, so null fields stay null. It
		/// also checks that the result is true exactly when no message was added.
		/// </summary>
		private List<string> Validate(Patient Data)
		{
			List<string> Messages;
			bool ReturnStatus;
			string ReturnMessage;
			bool Valid = new PatientBLL().ValidatePatient(Data, out Messages, out ReturnStatus, out ReturnMessage);
			Assert.AreEqual(Messages.Count == 0, Valid);
			return Messages;
		}

		//***************************************************************
		// GenerateUniqueID
		//***************************************************************
		// This method generates a unique id based on the current date and
		// time. This method should only be used for generating unique IDs
		// for testing purposes.
		//***************************************************************
		public string GenerateUniqueID()
		{
			DateTime CurrentDateTime;
			string UniqueID;

			// The fields are joined without zero padding, so the ID is digits only and its length
			// varies.
			CurrentDateTime = DateTime.Now;
			UniqueID = CurrentDateTime.Year.ToString() +
						CurrentDateTime.Month.ToString() +
						CurrentDateTime.Day.ToString() +
						CurrentDateTime.Hour.ToString() +
						CurrentDateTime.Minute.ToString() +
						CurrentDateTime.Second.ToString() +
						CurrentDateTime.Millisecond.ToString();

			return (UniqueID);
		}
	}
}
