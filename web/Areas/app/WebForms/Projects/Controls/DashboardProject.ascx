<%@ Control Language="C#" Inherits="CymeVik.Web.App.Projects.Controls.DashboardProject" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<h2><stxButton:EntityNameSecureLink ID="EntityNameSecureLink1" runat="server" Name='<%# Project == null ? "" : Project.ProjectName %>' UrlCreator='<%# PageLinks.Projects.Overview.UrlCreator(ProjectId ?? 0) %>' /> <%# ProjectEnrollmentSummary %></h2>
<lv:ProjectSiteSummaryListView ID="ProjectSiteSummaryListView" runat="server" DataKeyNames="SiteId" OnPostSort="ProjectSiteSummaryListView_PostSort">
    <HeaderTemplate><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Site.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Screened.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Enrolled.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, MaxEnrollment.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Unknown.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Incomplete.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Complete.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><%# Container.Item.SiteName %></td>
            <td><%# Container.Item.Screened %></td>
            <td><%# Container.Item.Enrolled %></td>
            <td><%# Container.Item.MaxEnrollment %></td>
            <td><%# Container.Item.Unknown %></td>
            <td><%# Container.Item.Incomplete %></td>
            <td><%# Container.Item.Complete %></td>
        </tr>
    </ItemTemplate>
</lv:ProjectSiteSummaryListView>
<lv:WorkspaceDescriptiveEntityListView ID="ReportsListView" runat="server" DataKeyNames="EntityId">
    <HeaderTemplate><th><asp:Literal runat="server" Text="<%$ Resources:Entities, ReportList.Text %>" /></th></HeaderTemplate>
    <ItemTemplate><tr><td><%# Container.Item.Name %></td></tr></ItemTemplate>
</lv:WorkspaceDescriptiveEntityListView>
