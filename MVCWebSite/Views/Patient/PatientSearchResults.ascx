<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<% PatientViewModel model = (PatientViewModel)Model; %>
<table border="1">
    <tr><th>Patient ID</th><th>Medical ID</th><th>Social Security Number</th><th>First Name</th><th>Last Name</th></tr>
    <% foreach (Patient patient in (List<Patient>)ViewData["patients"]) { %>
    <tr onclick="loadPatient(<%= patient.PatientID %>)" style="cursor: pointer">
        <td><%= patient.PatientID %></td>
        <td><%: patient.MedicalID %></td>
        <td><%: patient.SocialSecurityNumber %></td>
        <td><%: patient.FirstName %></td>
        <td><%: patient.LastName %></td>
    </tr>
    <% } %>
</table>
<p>
    <%= model.TotalRows %> patients, page <%= model.CurrentPageNumber %> of <%= model.TotalPages %>
    <% if (model.CurrentPageNumber > 1) { %><button type="button" onclick="search(<%= model.CurrentPageNumber - 1 %>)">Previous</button><% } %>
    <% if (model.CurrentPageNumber < model.TotalPages) { %><button type="button" onclick="search(<%= model.CurrentPageNumber + 1 %>)">Next</button><% } %>
</p>
