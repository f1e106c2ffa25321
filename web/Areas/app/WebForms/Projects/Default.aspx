<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Projects_Default" %>
<%@ Register TagPrefix="projects" TagName="List" Src="~/Areas/app/WebForms/Projects/Controls/List.ascx" %>
<%@ Register TagPrefix="projects" TagName="Import" Src="~/Areas/app/WebForms/Projects/Controls/Import.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, projects.default.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="ProjectsButton" runat="server" ResourceKey="ProjectList" ControlID="ProjectList" />
        <stxButton:ActivationButton ID="ImportButton" runat="server" ResourceKey="ImportProject" ControlID="Import" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <projects:List ID="ProjectList" runat="server" OnGetData="GetData_Projects" AllowNew='<%# CanCreateNewProjects %>' OnDelete="Project_DeleteItem" />
            <projects:Import ID="Import" runat="server" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
