<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Subjects_Search" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<%@ Register TagPrefix="subjects" TagName="Search" Src="~/Areas/app/WebForms/Subjects/Controls/Search.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, subjects.search.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarProjectDrop ID="ProjectDrop" runat="server" />
    <stxToolbar:ToolbarImageButton ID="ToolbarImageButton1" runat="server" ResourceKey="Subjects.UpdateIdentity.New" UrlCreator="<%# PageLinks.Subjects.New.UrlCreator() %>" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:PageDescriptionPanel ID="PageDescriptionPanel1" runat="server" />
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <subjects:Search ID="Search" runat="server" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
