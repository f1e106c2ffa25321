<%@ Control Language="C#" Inherits="Subjects_Controls_List" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="subjects" TagName="FilterSummary" Src="~/Areas/app/WebForms/Subjects/Controls/FilterSummary.ascx" %>
<subjects:FilterSummary runat="server" OnGetData="FilterSummary_GetData" OnClearResults="FilterSummar_ClearResults" />
<lv:SubjectSearchResultListView ID="ListView" runat="server" DataKeyNames="SubjectId">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, ReferenceId.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Project.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Site.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, DaysOverdue.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxButton:LinkButton runat="server" Text="<%# Server.HtmlEncode(Container.Item.ReferenceId) %>" NavigateUrl="<%# PageLinks.Subjects.Overview.UrlCreator(Container.Item.SubjectId).Create() %>" /></td>
            <td><%# Server.HtmlEncode(Container.Item.ProjectName) %></td>
            <td><%# Server.HtmlEncode(Container.Item.SiteName) %></td>
            <td class="<%# GetOverdueDaysClass(Container.Item) %>"><%# GetDaysOverdue(Container.Item) %></td>
        </tr>
    </ItemTemplate>
</lv:SubjectSearchResultListView>
