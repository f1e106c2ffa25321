<%@ Control Language="C#" Inherits="Subjects_Controls_Filter" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, OnlyShowDueSubjects.Text %>" /></td>
        <td><stxInput:CheckBox ID="OnlyShowDueSubjectsCheckBox" runat="server" Checked='<%# Entity.SearchType == CymeVik.Business.Subjects.SubjectSearchType.Due %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ReferenceId.Text %>" /></td>
        <td><stxInput:TextBox ID="ReferenceIdText" runat="server" Text='<%# Entity.ReferenceId %>' /></td>
    </tr>
    <tr runat="server" visible="<%# AllowProjectSpecificIdFilter() %>">
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ProjectSpecificId.Text %>" /></td>
        <td><stxInput:TextBox ID="ProjectSpecificIdText" runat="server" Text='<%# Entity.ProjectSpecificId %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, FirstName.Text %>" /></td>
        <td><stxInput:TextBox ID="FirstNameText" runat="server" Text='<%# Entity.FirstName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LastName.Text %>" /></td>
        <td><stxInput:TextBox ID="LastNameText" runat="server" Text='<%# Entity.LastName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EnrollmentDateRangeFrom.Text %>" /></td>
        <td><telerik:RadDatePicker ID="EnrollmentDateRangeFromDate" runat="server" SelectedDate='<%# Entity.EnrollmentDateFrom %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EnrollmentDateRangeTo.Text %>" /></td>
        <td><telerik:RadDatePicker ID="EnrollmentDateRangeToDate" runat="server" SelectedDate='<%# Entity.EnrollmentDateTo %>' /></td>
    </tr>
    <tr>
        <td></td>
        <td><stxButton:Button ID="SearchButton" runat="server" ResourceKey="Search" OnClick="SearchButton_Click" /></td>
    </tr>
</table>
