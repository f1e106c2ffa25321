<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="CymeVik.Web.App.Projects.ImportData" %>
<%@ Register TagPrefix="projects" TagName="ImportData" Src="~/Areas/app/WebForms/Projects/Controls/ImportData.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, projects.importdata.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:BackButton ID="BackButton" runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <projects:ImportData ID="ImportDataControl" runat="server" OnGetData="GetEntity" OnSubjectsImported="OnSubjectsImported_RefreshCache" />
</asp:Content>
