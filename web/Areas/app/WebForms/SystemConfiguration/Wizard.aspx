<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="SystemConfiguration_Wizard" %>
<%@ Register TagPrefix="systemConfiguration" TagName="DatabaseCredentials" Src="~/Areas/app/WebForms/SystemConfiguration/Controls/DatabaseCredentials.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, systemconfiguration.wizard.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndContinueButton runat="server" />
    <stxToolbar:ToolbarImageButton ID="RefreshButton" runat="server" ResourceKey="Refresh" CausesValidation="false" OnClick="RefreshButton_Click" />
    <stxToolbar:ToolbarImageButton ID="RestartApplicationButton" runat="server" ResourceKey="RestartApplication" CausesValidation="false" OnClick="RestartApplicationButton_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxInput:ValidationSummary runat="server" />
    <systemConfiguration:DatabaseCredentials ID="DatabaseCredentials" runat="server" />
    <asp:LinkButton ID="ReturnToLoginPage" runat="server" Text="<%$ Resources:Entities, ReturnToLoginPage.Text %>" CausesValidation="false" OnClick="ReturnToLoginPage_Click" />
</asp:Content>
