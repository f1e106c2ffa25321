<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="CymeVik.Web.App.Account.Account_Settings" %>
<%@ Register TagPrefix="account" TagName="Attributes" Src="~/Areas/app/WebForms/Account/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="account" TagName="Preferences" Src="~/Areas/app/WebForms/Account/Controls/Preferences.ascx" %>
<%@ Register TagPrefix="account" TagName="RoleLists" Src="~/Areas/app/WebForms/Account/Controls/RoleLists.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, account.settings.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton ID="SaveAndReturnButton" runat="server" />
    <stxToolbar:ToolbarImageButton ID="SaveAndContinueButton" runat="server" ResourceKey="SaveAndContinue" OnClick="SaveAndContinue_Click" />
    <stxToolbar:CancelButton ID="CancelButton" runat="server" />
    <stxToolbar:ToolbarImageButton ID="ResetPasswordButton" runat="server" ResourceKey="ResetPassword" CausesValidation="false" OnClick="ResetPassword_Click" />
    <stxToolbar:ToolbarImageButton ID="UnlockAccountButton" runat="server" ResourceKey="UnlockAccount" CausesValidation="false" OnClick="ResetFailedAttempts_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxInput:ValidationSummary runat="server" />
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="AttributesButton" runat="server" ResourceKey="Attributes" ControlID="Settings" />
        <stxButton:ActivationButton ID="PreferencesButton" runat="server" ResourceKey="Preferences" ControlID="Preferences" />
        <stxButton:ActivationButton ID="RolesButton" runat="server" ResourceKey="Roles" ControlID="RoleList" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server" ActivatedPanelPreferenceId="Account.Settings.ActivatedControl">
        <ContentTemplate>
            <account:Attributes ID="Settings" runat="server" CustomerIdBeingManaged="<%# CustomerIdRequestParameter %>" OnGetData="GetEntity" />
            <account:Preferences ID="Preferences" runat="server" />
            <account:RoleLists ID="RoleList" runat="server" OnGetData="GetEntity" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
