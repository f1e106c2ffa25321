<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="SystemSetup_Default" %>
<%@ Register TagPrefix="variableGroups" TagName="List" Src="~/Areas/app/WebForms/VariableGroups/Controls/List.ascx" %>
<%@ Register TagPrefix="sites" TagName="List" Src="~/Areas/app/WebForms/Sites/Controls/List.ascx" %>
<%@ Register TagPrefix="users" TagName="List" Src="~/Areas/app/WebForms/Users/Controls/List.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, systemsetup.default.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="SubjectVariablesButton" runat="server" ResourceKey="SubjectVariableGroupList" ControlID="SubjectVariableGroupList" />
        <stxButton:ActivationButton ID="ProjectVariablesButton" runat="server" ResourceKey="ProjectVariableGroupList" ControlID="ProjectVariableGroupList" />
        <stxButton:ActivationButton ID="SitesButton" runat="server" ResourceKey="SiteList" ControlID="SiteList" />
        <stxButton:ActivationButton ID="UsersButton" runat="server" ResourceKey="UserList" ControlID="UserList" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <variableGroups:List ID="SubjectVariableGroupList" runat="server" VariableGroupCategory="Subject" OnGetData="SubjectVariableGroups_GetData" OnClearData="SubjectVariableGroups_ClearData" />
            <variableGroups:List ID="ProjectVariableGroupList" runat="server" VariableGroupCategory="Project" OnGetData="ProjectVariableGroups_GetData" OnClearData="ProjectVariableGroups_ClearData" />
            <sites:List ID="SiteList" runat="server" OnGetData="SiteList_GetData" OnDelete="Site_DeleteItem" />
            <users:List ID="UserList" runat="server" OnGetData="UserList_GetData" OnDelete="User_DeleteItem" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
