<%@ Control Language="C#" Inherits="SubjectReports_Controls_Attributes" %>
<%@ Register TagPrefix="stxEdit" Namespace="CymeVik.Web.UI.Controls.Input" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayName.Text %>" /></td>
        <td><stxInput:TextBox ID="DisplayName" runat="server" Text='<%# Entity.DisplayName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
        <td><stxInput:TextArea ID="Description" runat="server" Text='<%# Entity.Description %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AvailableToSubjects.Text %>" /></td>
        <td><stxInput:CheckBox ID="AvailableToSubjects" runat="server" Checked='<%# Entity.AvailableToSubjects %>' /></td>
    </tr>
</table>
<stxEdit:Editor ID="Editor" runat="server" Content='<%# Entity.TemplateForEditing %>' />
