<%@ Control Language="C#" Inherits="CymeVik.Web.App.Projects.Controls.IdentifyingSubjects" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ReferenceId.Text %>" /></td>
        <td><stxInput:CheckBox ID="IsReferenceIdExportAllowed" runat="server" Enabled='<%# !ReadOnly %>' OriginalValue='<%# Entity.IsReferenceIdExportAllowed %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ProjectSpecificId.Text %>" /></td>
        <td>
            <stxInput:CheckBox ID="UseProjectSpecificId" runat="server" Enabled='<%# !ReadOnly %>' OriginalValue='<%# Entity.UseProjectSpecificId %>' />
            <stxInput:CheckBox ID="IsProjectSpecificIdExportAllowed" runat="server" Enabled='<%# !ReadOnly %>' OriginalValue='<%# Entity.IsProjectSpecificIdExportAllowed %>' />
            <stxInput:CheckBox ID="IsProjectSpecificIdEditAllowed" runat="server" Enabled='<%# !ReadOnly %>' OriginalValue='<%# Entity.IsProjectSpecificIdEditAllowed %>' />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Template.Text %>" /></td>
        <td><stxInput:TextBox ID="ProjectSubjectIdTemplate" runat="server" Enabled='<%# !ReadOnly %>' Text='<%# Entity.ProjectSpecificIdTemplate %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IsSubjectSequenceBySite.Text %>" /></td>
        <td><stxInput:CheckBox ID="IsSubjectSequenceBySite" runat="server" Enabled='<%# !ReadOnly %>' OriginalValue='<%# Entity.IsSubjectSequenceBySite %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, SubjectName.Text %>" /></td>
        <td>
            <stxInput:CheckBox ID="IsSubjectNameShown" runat="server" Enabled='<%# !ReadOnly %>' OriginalValue='<%# Entity.IsSubjectNameShown %>' />
            <stxInput:CheckBox ID="IsSubjectNameExportAllowed" runat="server" Enabled='<%# !ReadOnly %>' OriginalValue='<%# Entity.IsSubjectNameExportAllowed %>' />
        </td>
    </tr>
</table>
