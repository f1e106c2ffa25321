<%@ Control Language="C#" Inherits="Subjects_Controls_Attributes" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ReferenceId.Text %>" /></td>
        <td><stxInput:TextBox ID="ReferenceId" runat="server" Text='<%# Entity.ReferenceId %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ProjectSpecificId.Text %>" /></td>
        <td><stxInput:TextBox ID="ProjectSpecificIdText" runat="server" Text='<%# Entity.Enrollment.ProjectSubject.ProjectSpecificId %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Site.Text %>" /></td>
        <td><asp:DropDownList ID="SiteDrop" runat="server" DataSource='<%# Sites %>' DataTextField="SiteName" DataValueField="SiteId" SelectedValue='<%# Entity.Enrollment.ProjectSubject.SiteId %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, FirstName.Text %>" /></td>
        <td><stxInput:TextBox ID="FirstNameText" runat="server" Text='<%# Entity.FirstName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, MiddleInitial.Text %>" /></td>
        <td><stxInput:TextBox ID="MiddleInitial" runat="server" Text='<%# Entity.MiddleInitial %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LastName.Text %>" /></td>
        <td><stxInput:TextBox ID="LastName" runat="server" Text='<%# Entity.LastName %>' /></td>
    </tr>
    <tr runat="server" visible="<%# Project.AllowDoubleDataEntry %>">
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AllowDoubleDataEntry.Text %>" /></td>
        <td><stxInput:CheckBox ID="AllowDoubleDataEntry" runat="server" Checked='<%# Entity.Enrollment.ProjectSubject.AllowDoubleDataEntry %>' Enabled="<%# !DisableDoubleDataEntryCheckbox %>" /></td>
    </tr>
</table>
