using System;
using NUnit.Framework;
using DataModels;
using MvcContrib.TestHelper;
using MVCWebSite.Controllers;
using MVCWebSite.Models;
using System.Web.Mvc;
using System.Collections.Generic;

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
		[Test]
		public void Test_DisplayPatientMaintenance()
		{
			TestControllerBuilder TCB = new TestControllerBuilder();
			PatientController PC = TCB.CreateController<PatientController>();

			ViewResult VR = (ViewResult)PC.DisplayPatientMaintenance();
			PatientViewModel PVM = (PatientViewModel)VR.ViewData.Model;

			List<States> SL = (List<States>)PC.ViewData["States"];
			string ApplicationName = Convert.ToString(PC.ViewData["ApplicationName"]);

			Assert.AreEqual(PVM.CurrentPageNumber, 0);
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
			TCB.Form["DateOfBirth"] = "10/28/1955";
			TCB.Form["PatientDateOfBirth"] = "10/28/1955";
			TCB.Form["EffectiveDate"] = "01/01/1975";
			TCB.Form["PatientEffectiveDate"] = "01/01/1975";

			PatientController PC = TCB.CreateController<PatientController>();

			JsonResult JR = PC.AddPatient();

			dynamic dynamicJson;
			dynamicJson = JR.Data;
			
			Assert.AreEqual(dynamicJson.ReturnStatus, true);
			Assert.Greater(dynamicJson.PatientID, 0);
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
