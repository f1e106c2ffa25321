<%@ Control Language="C#" Inherits="CymeVik.Web.App.Projects.Controls.Dashboard" %>
<%@ Register TagPrefix="projects" TagName="DashboardAllProjects" Src="~/Areas/app/WebForms/Projects/Controls/DashboardAllProjects.ascx" %>
<%@ Register TagPrefix="projects" TagName="DashboardProject" Src="~/Areas/app/WebForms/Projects/Controls/DashboardProject.ascx" %>
<stx:EntityDescriptionPanel ID="EntityDescriptionPanel1" runat="server" />
<projects:DashboardAllProjects runat="server" />
<projects:DashboardProject runat="server" />
