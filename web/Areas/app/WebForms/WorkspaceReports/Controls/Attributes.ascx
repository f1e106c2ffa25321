<%@ Control Language="C#" Inherits="WorkspaceReports_Controls_Attributes" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="stxEditor" Namespace="CymeVik.Web.UI.Controls.Input" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><stxInput:TextBox ID="Name" runat="server" Text='<%# Entity.ReportDefinitionName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
        <td><stxInput:TextArea ID="Description" runat="server" Text='<%# Entity.Description %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Public.Text %>" /></td>
        <td><stxInput:CheckBox ID="IsPublic" runat="server" Checked='<%# Entity.IsPublic %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Project.Text %>" /></td>
        <td>
            <stxDrop:EntityDrop ID="ProjectDrop" runat="server" Visible='<%# !Entity.IsPublished %>' Entities='<%# Projects %>' InitialSelectedValue='<%# Entity.ProjectId %>' />
            <%# ProjectName %>
        </td>
    </tr>
</table>
<stxEditor:Editor ID="Editor" runat="server" Content='<%# Entity.Template %>' />
