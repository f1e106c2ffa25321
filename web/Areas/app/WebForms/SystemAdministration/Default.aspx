<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="SystemAdministration_Default" %>
<%@ Register TagPrefix="systemConfiguration" TagName="WizardSummary" Src="~/Areas/app/WebForms/SystemConfiguration/Controls/WizardSummary.ascx" %>
<%@ Register TagPrefix="systemConfiguration" TagName="Attributes" Src="~/Areas/app/WebForms/SystemConfiguration/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="systemConfiguration" TagName="BatchLog" Src="~/Areas/app/WebForms/SystemConfiguration/Controls/BatchLog.ascx" %>
<%@ Register TagPrefix="systemConfiguration" TagName="SystemTools" Src="~/Areas/app/WebForms/SystemConfiguration/ControlsSystemTools.ascx" %>
<%@ Register TagPrefix="customers" TagName="List" Src="~/Areas/app/WebForms/Customers/Controls/List.ascx" %>
<%@ Register TagPrefix="users" TagName="List" Src="~/Areas/app/WebForms/Users/Controls/List.ascx" %>
<%@ Register TagPrefix="subjectNotifications" TagName="Search" Src="~/Areas/app/WebForms/SubjectNotifications/Controls/Search.ascx" %>
<%@ Register TagPrefix="sessions" TagName="List" Src="~/Areas/app/WebForms/Sessions/Controls/List.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, systemadministration.default.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarImageButton ID="LockApplicationButton" runat="server" ResourceKey="LockApplication" />
    <stxToolbar:ToolbarImageButton ID="UnlockApplicationButton" runat="server" ResourceKey="UnlockApplication" />
    <stxToolbar:ToolbarImageButton ID="RestartApplicationButton" runat="server" ResourceKey="RestartApplication" OnClick="RestartApplicationButton_Click" />
    <stxToolbar:ToolbarImageButton ID="ReloadHelpUrlMapButton" runat="server" ResourceKey="ReloadHelpUrlMap" OnClick="ReloadHelpUrlMapButton_Click" />
    <stxToolbar:ToolbarImageButton ID="DatabaseConfigurationUpdateButton" runat="server" ResourceKey="DatabaseConfigurationUpdate" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:PageDescriptionPanel ID="PageDescriptionPanel1" runat="server" />
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="SummaryButton" runat="server" ResourceKey="SystemConfigurationSummary" ControlID="Summary" />
        <stxButton:ActivationButton ID="SystemConfigurationButton" runat="server" ResourceKey="SystemConfiguration" ControlID="Configuration" />
        <stxButton:ActivationButton ID="CustomerListButton" runat="server" ResourceKey="CustomerList" ControlID="CustomerList" />
        <stxButton:ActivationButton ID="UserListButton" runat="server" ResourceKey="UserList" ControlID="UserList" />
        <stxButton:ActivationButton ID="SessionListButton" runat="server" ResourceKey="SessionList" ControlID="SessionList" />
        <stxButton:ActivationButton ID="BatchLogButton" runat="server" ResourceKey="BatchLog" ControlID="BatchLog" />
        <stxButton:ActivationButton ID="NotificationLogButton" runat="server" ResourceKey="NotificationLog" ControlID="NotificationLogSearch" />
        <stxButton:ActivationButton ID="SystemToolsButton" runat="server" ResourceKey="SystemTools" ControlID="SystemTools" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <systemConfiguration:WizardSummary ID="Summary" runat="server" />
            <systemConfiguration:Attributes ID="Configuration" runat="server" />
            <customers:List ID="CustomerList" runat="server" OnGetData="CustomerList_GetData" OnDelete="CustomerList_DeleteItem" />
            <users:List ID="UserList" runat="server" OnGetData="UserList_GetData" OnDelete="UserList_Delete" />
            <sessions:List ID="SessionList" runat="server" OnGetData="SessionList_GetData" />
            <subjectNotifications:Search ID="NotificationLogSearch" runat="server" />
            <systemConfiguration:BatchLog ID="BatchLog" runat="server" OnGetData="BatchLog_GetData" />
            <systemConfiguration:SystemTools ID="SystemTools" runat="server" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
