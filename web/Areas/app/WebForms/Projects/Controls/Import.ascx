<%@ Control Language="C#" Inherits="Projects_Controls_Import" %>
<%@ Register TagPrefix="stxVal" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<div id="SuccessMessageDiv" runat="server" visible="false"><asp:Label ID="SuccessMessageLabel" runat="server" /></div>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ImportFile.Text %>" /></td>
        <td><asp:FileUpload ID="ImportFileUpload" runat="server" /></td>
    </tr>
    <asp:PlaceHolder ID="PlaceHolder2" runat="server">
        <tr>
            <td></td>
            <td><asp:CheckBox ID="MakeInstallationLevelCodesUnique" runat="server" /></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:CheckBox ID="SkipUsersThatExist" runat="server" /></td>
        </tr>
    </asp:PlaceHolder>
    <asp:PlaceHolder ID="PlaceHolder1" runat="server">
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, NewProjectName.Text %>" /></td>
            <td><stxInput:TextBox ID="NewProjectNameText" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LicenseKey.Text %>" /></td>
            <td>
                <stxInput:TextArea ID="LicenseKeyText" runat="server" />
                <stxVal:LicenseKeyValidator ID="LicenseKeyValidator" runat="server" ControlToValidate="LicenseKeyText" IsCustomerKey="false" />
            </td>
        </tr>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, CreateSitesThatDoNotExist.Text %>" /></td>
            <td><asp:CheckBox ID="CreateSitesThatDoNotExistCheckBox" runat="server" Enabled='<%# CanCreateSites %>' /></td>
        </tr>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ImportUserRoleAssignments.Text %>" /></td>
            <td><asp:CheckBox ID="ImportUserRoleAssignmentsCheckBox" runat="server" /></td>
        </tr>
    </asp:PlaceHolder>
    <tr>
        <td></td>
        <td><stxButton:Button ID="ImportButton" runat="server" ResourceType="Entity" ResourceKey="ImportProject" OnClick="ImportButton_Click" /></td>
    </tr>
</table>
