<%@ Control Language="C#" Inherits="CymeVik.Web.App.Projects.Controls.BulkDataTools" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<div id="SuccessMessageDiv" runat="server"><asp:Label ID="SuccessMessageLabel" runat="server" /></div>
<h2><asp:Literal runat="server" Text="<%$ Resources:Labels, RemoveAllSubjects.Text %>" /></h2>
<p><asp:Literal runat="server" Text="<%$ Resources:Labels, RemoveAllSubjectsDescription.Text %>" /></p>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DeleteSubjectsOnlyInThisProject.Text %>" /></td>
        <td><asp:CheckBox ID="DeleteSubjectsOnlyInThisProject" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ResetSubjectIdSequence.Text %>" /></td>
        <td><asp:CheckBox ID="ResetSubjectIds" runat="server" /></td>
    </tr>
    <tr>
        <td></td>
        <td><stxButton:Button ID="RemoveAllSubjectsFromProjectButton" runat="server" ResourceKey="RemoveAllSubjects" OnClick="RemoveAllSubjectsFromProjectButton_Click" /></td>
    </tr>
</table>
<h2><asp:Literal runat="server" Text="<%$ Resources:Labels, AssignProjectIds.Text %>" /></h2>
<p><asp:Literal runat="server" Text="<%$ Resources:Labels, AssignProjectIdsDescription.Text %>" /></p>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ChangeReason.Text %>" /></td>
        <td><stxInput:TextArea ID="ChangeReason" runat="server" /></td>
    </tr>
    <tr>
        <td></td>
        <td><stxButton:Button ID="AssignProjectIdsButton" runat="server" ResourceKey="AssignProjectIds" OnClick="AssignProjectIdsButton_Click" /></td>
    </tr>
</table>
