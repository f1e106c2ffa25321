<%@ Control Language="C#" Inherits="CymeVik.Web.App.Projects.Controls.DashboardAllProjects" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:ProjectEnrollmentSummaryListView ID="ProjectEnrollmentSummaryListView" runat="server" DataKeyNames="ProjectId">
    <HeaderTemplate><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Project.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Screened.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Enrolled.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, MaxEnrollment.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxButton:EntityNameLinkButton runat="server" Name='<%# Container.Item.ProjectName %>' UrlCreator='<%# PageLinks.Projects.Overview.UrlCreator(Container.Item.ProjectId) %>' /></td>
            <td><%# Container.Item.Screened %></td>
            <td><%# Container.Item.Enrolled %></td>
            <td><%# Container.Item.ProjectMaxEnrollment %></td>
        </tr>
    </ItemTemplate>
</lv:ProjectEnrollmentSummaryListView>
