<%@ Control Language="C#" Inherits="Customers_Controls_Attributes" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="stxVal" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, CustomerName.Text %>" /></td>
        <td><stxInput:TextBox ID="CustomerName" runat="server" Text='<%# Entity.CustomerName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
        <td><stxInput:TextArea ID="DescriptionText" runat="server" Text='<%# Entity.Description %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, SessionTimeoutMinutes.Text %>" /></td>
        <td><stxInput:TextBox ID="SessionTimeout" runat="server" Text='<%# Entity.SessionTimeoutMinutes %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ReferenceIdTemplate.Text %>" /></td>
        <td><stxInput:TextBox ID="ReferenceIdTemplate" runat="server" Text='<%# Entity.ReferenceIdTemplate %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, TemplatePrefixList.Text %>" /></td>
        <td><stxInput:TextBox ID="TemplatePrefixList" runat="server" Text='<%# Entity.TemplatePrefixList %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, GenerateReferenceId.Text %>" /></td>
        <td><stxDrop:ResourceDrop ID="ReferenceIdGenerationRuleDrop" runat="server" ResourceKey="ReferenceIdGenerationRule" OrderByValue="true" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IsReferenceIdEditAllowed.Text %>" /></td>
        <td><asp:CheckBox ID="IsReferenceIdEditAllowed" runat="server" Checked='<%# Entity.IsReferenceIdEditAllowed %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AccountInactivityAllowedDays.Text %>" /></td>
        <td><stxInput:TextBox ID="AccountInactivityAllowedDays" runat="server" Text='<%# Entity.AccountInactivityAllowedDays %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, MinimumPasswordLength.Text %>" /></td>
        <td><stxInput:TextBox ID="MinimumPasswordLength" runat="server" Text='<%# Entity.MinimumPasswordLength %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DaysPasswordIsValid.Text %>" /></td>
        <td><stxInput:TextBox ID="DaysPasswordIsValid" runat="server" Text='<%# Entity.DaysPasswordIsValid %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, PasswordNonRepeatCount.Text %>" /></td>
        <td><stxInput:TextBox ID="PasswordNonRepeatCount" runat="server" Text='<%# Entity.PasswordNonRepeatCount %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, PasswordRequiresLowerCase.Text %>" /></td>
        <td><asp:CheckBox ID="PasswordRequiresLowerCase" runat="server" Checked='<%# Entity.PasswordRequiresLowerCase %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, PasswordRequiresUpperCase.Text %>" /></td>
        <td><asp:CheckBox ID="PasswordRequiresUpperCase" runat="server" Checked='<%# Entity.PasswordRequiresUpperCase %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, PasswordRequiresNumber.Text %>" /></td>
        <td><asp:CheckBox ID="PasswordRequiresNumber" runat="server" Checked='<%# Entity.PasswordRequiresNumber %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, PasswordRequiresSymbol.Text %>" /></td>
        <td><asp:CheckBox ID="PasswordRequiresSymbol" runat="server" Checked='<%# Entity.PasswordRequiresSymbol %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, MultiFactorAuthenticationExpirationDays.Text %>" /></td>
        <td><stxInput:TextBox ID="MultiFactorAuthenticationExpirationDays" runat="server" Text='<%# Entity.MultiFactorAuthenticationExpirationDays %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, SubjectMultiFactorAuthenticationRequired.Text %>" /></td>
        <td><asp:CheckBox ID="SubjectMultiFactorAuthenticationRequired" runat="server" Checked='<%# Entity.SubjectMultiFactorAuthenticationRequired %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UserMultiFactorAuthenticationRequired.Text %>" /></td>
        <td><asp:CheckBox ID="UserMultiFactorAuthenticationRequired" runat="server" Checked='<%# Entity.UserMultiFactorAuthenticationRequired %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, HideInaccessibleUniversalVariables.Text %>" /></td>
        <td><asp:CheckBox ID="HideInaccessibleUniversalVariables" runat="server" Checked='<%# Entity.HideInaccessibleUniversalVariables %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DefaultDateFormat.Text %>" /></td>
        <td><asp:DropDownList ID="DefaultDateFormat" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LicenseKey.Text %>" /></td>
        <td>
            <stxInput:TextArea ID="LicenseKey" runat="server" Text='<%# Entity.LicenseKey %>' />
            <stxVal:LicenseKeyValidator ID="LicenseKeyValidator" runat="server" ControlToValidate="LicenseKey" CustomerId='<%# Entity.CustomerId %>' OriginalLicenseKey='<%# Entity.LicenseKey %>' />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AbVersion.Text %>" /></td>
        <td><stxInput:TextBox ID="AbVersion" runat="server" Text='<%# Entity.AbVersion %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ThemeCss.Text %>" /></td>
        <td><stxInput:TextArea ID="ThemeCss" runat="server" Text='<%# Entity.ThemeCss %>' /></td>
    </tr>
</table>
