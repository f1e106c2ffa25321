<%@ Control Language="C#" Inherits="Sites_Controls_Attributes" %>
<%@ Register TagPrefix="stxVal" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Code.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="SiteCode" runat="server" Text='<%# Entity.SiteCode %>' />
            <stxVal:UniquenessValidator ID="UniquenessValidator" runat="server" ControlToValidate="SiteCode" EntityNameResourceKey="Site" OriginalValue='<%# Entity.SiteCode %>' OnValidateCodeUnique="UniquenessValidator_ValidateExportNameUnique" />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><stxInput:TextBox ID="SiteName" runat="server" Text='<%# Entity.SiteName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
        <td><stxInput:TextArea ID="Description" runat="server" Text='<%# Entity.Description %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Address.Text %>" /></td>
        <td><stxInput:TextArea ID="Address" runat="server" Text='<%# Entity.Address %>' /></td>
    </tr>
</table>
