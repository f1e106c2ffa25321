<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Home_Default" %>
<%@ Register TagPrefix="subjects" TagName="Mru" Src="~/Areas/app/WebForms/Subjects/Controls/Mru.ascx" %>
<%@ Register TagPrefix="subjects" TagName="MvcSearch" Src="~/Areas/app/WebForms/Subjects/Controls/MvcSearch.ascx" %>
<%@ Register TagPrefix="projects" TagName="Dashboard" Src="~/Areas/app/WebForms/Projects/Controls/Dashboard.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, home.default.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarProjectDrop ID="ProjectDrop" runat="server" ProjectsSetter="<%# Projects %>" />
    <asp:DropDownList ID="CustomerDrop" runat="server" AutoPostBack="true" OnSelectedIndexChanged="CustomerDrop_OnSelectedIndexChanged" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:ValidationSummary runat="server" />
    <fieldset>
        <legend><asp:Literal runat="server" Text="<%$ Resources:Labels, QuickSearch.Text %>" /></legend>
        <table>
            <tr>
                <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ReferenceId.Text %>" /></td>
                <td><stxInput:TextBox ID="ReferenceIdText" runat="server" /></td>
                <td><stxButton:Button ID="ReferenceIdSearchButton" runat="server" ResourceKey="Go" OnClick="ReferenceIdSearchButton_Click" /></td>
            </tr>
            <tr>
                <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ProjectSpecificId.Text %>" /></td>
                <td><stxInput:TextBox ID="ProjectSpecificIdText" runat="server" /></td>
                <td><stxButton:Button ID="ProjectSpecificIdSearchButton" runat="server" ResourceKey="Go" OnClick="ProjectSpecificIdSearchButton_Click" /></td>
            </tr>
            <tr>
                <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Username.Text %>" /></td>
                <td><stxInput:TextBox ID="UsernameText" runat="server" /></td>
                <td><stxButton:Button ID="UsernameSearchButton" runat="server" ResourceKey="Go" OnClick="UsernameSearchButton_Click" /></td>
            </tr>
            <tr>
                <td><asp:Literal runat="server" Text="<%$ Resources:Labels, RandomizationId.Text %>" /></td>
                <td><stxInput:TextBox ID="RandomizationIdText" runat="server" /></td>
                <td><stxButton:Button ID="RandomizationIdButton" runat="server" ResourceKey="Go" OnClick="RandomizationIdButton_Click" /></td>
            </tr>
        </table>
    </fieldset>
    <fieldset>
        <legend><asp:Literal runat="server" Text="<%$ Resources:Labels, RecentSubjects.Text %>" /></legend>
        <subjects:Mru ID="SubjectMru" runat="server" OnGetData="SubjectMru_GetData" />
    </fieldset>
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="ProjectDashboardButton" runat="server" ResourceKey="ProjectDashboard" ControlID="ProjectDashboard" />
        <stxButton:ActivationButton ID="SubjectSearchButton" runat="server" ResourceKey="SubjectSearch" ControlID="SubjectSearch" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <projects:Dashboard ID="ProjectDashboard" runat="server" />
            <subjects:MvcSearch ID="SubjectSearch" runat="server" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
