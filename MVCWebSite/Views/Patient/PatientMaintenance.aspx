<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head>
    <title><%: ViewData["ApplicationName"] %></title>
</head>
<body>
    <h1><%: ViewData["ApplicationName"] %></h1>

    <h2>Patient Search</h2>
    <form id="searchForm" onsubmit="search(1); return false;">
        First Name <input name="FirstName" />
        Last Name <input name="LastName" />
        Medical ID <input name="MedicalID" />
        Social Security Number <input name="SocialSecurityNumber" /><br />
        Sort By <select name="SortBy">
            <option value="LastName">Last Name</option>
            <option value="FirstName">First Name</option>
            <option value="MedicalID">Medical ID</option>
            <option value="SocialSecurityNumber">Social Security Number</option>
        </select>
        <select name="SortAscendingDescending">
            <option value="ASC">Ascending</option>
            <option value="DESC">Descending</option>
        </select>
        Page Size <input name="PageSize" value="10" size="3" />
        <input type="hidden" name="CurrentPageNumber" value="1" />
        <button type="submit">Search</button>
    </form>
    <div id="searchResults"></div>

    <h2>Patient</h2>
    <form id="patientForm" onsubmit="return false;">
        <input type="hidden" name="PatientID" value="0" />
        Medical ID <input name="MedicalID" />
        Social Security Number <input name="SocialSecurityNumber" /><br />
        First Name <input name="FirstName" />
        Last Name <input name="LastName" /><br />
        Address <input name="AddressLine1" /> <input name="AddressLine2" /><br />
        City <input name="City" />
        State <select name="State">
            <option value=""></option>
            <% foreach (States state in (List<States>)ViewData["States"]) { %>
            <option value="<%: state.StateCode %>"><%: state.StateName %></option>
            <% } %>
        </select>
        Zip Code <input name="ZipCode" /><br />
        Phone Number <input name="PhoneNumber" /><br />
        Date Of Birth <input name="DateOfBirth" placeholder="MM/DD/YYYY" />
        Effective Date <input name="EffectiveDate" placeholder="MM/DD/YYYY" /><br />
        <button type="button" onclick="savePatient('<%= Url.Action("AddPatient", "Patient") %>', 0)">Add</button>
        <button type="button" onclick="savePatient('<%= Url.Action("UpdatePatient", "Patient") %>', this.form.PatientID.value)">Update</button>
    </form>
    <p>Patient ID: <span id="patientID"></span></p>
    <div id="messages" style="white-space: pre-line"></div>

    <script type="text/javascript">
        var patientFields = ["PatientID", "MedicalID", "SocialSecurityNumber", "FirstName", "LastName",
            "AddressLine1", "AddressLine2", "City", "State", "ZipCode", "PhoneNumber"];

        // Posts the form's fields and the extra values, which take the place of fields of
        // the same name; MVC 3's Json() answers POST only.
        function post(url, form, extra, done) {
            var body = [];
            for (var i = 0; form && i < form.elements.length; i++) {
                if (form.elements[i].name && !(form.elements[i].name in extra))
                    body.push(encodeURIComponent(form.elements[i].name) + "=" + encodeURIComponent(form.elements[i].value));
            }
            for (var name in extra)
                body.push(encodeURIComponent(name) + "=" + encodeURIComponent(extra[name]));
            var request = new XMLHttpRequest();
            request.open("POST", url);
            request.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            request.onload = function () { done(request.responseText); };
            request.send(body.join("&"));
        }

        function search(page) {
            var form = document.getElementById("searchForm");
            form.CurrentPageNumber.value = page;
            post('<%= Url.Action("PatientSearch", "Patient") %>', form, {}, function (html) {
                document.getElementById("searchResults").innerHTML = html;
            });
        }

        // The business layer validates the dates under their Patient... names. A new
        // patient has no ID yet, else the duplicate check would pass over that ID's row.
        function savePatient(url, patientID) {
            var form = document.getElementById("patientForm");
            post(url, form, { PatientID: patientID, PatientDateOfBirth: form.DateOfBirth.value, PatientEffectiveDate: form.EffectiveDate.value }, showPatient);
        }

        function loadPatient(patientID) {
            post('<%= Url.Action("GetPatientInformation", "Patient") %>', null, { PatientID: patientID }, showPatient);
        }

        function showPatient(json) {
            var patient = JSON.parse(json);
            var form = document.getElementById("patientForm");
            for (var i = 0; i < patientFields.length; i++)
                form[patientFields[i]].value = patient[patientFields[i]] || "";
            form.DateOfBirth.value = patient.PatientDateOfBirth || "";
            form.EffectiveDate.value = patient.PatientEffectiveDate || "";
            document.getElementById("patientID").textContent = patient.PatientID;
            document.getElementById("messages").textContent = (patient.ReturnMessage || []).join("\n");
        }
    </script>
</body>
</html>
