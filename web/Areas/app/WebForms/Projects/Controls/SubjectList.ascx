<%@ Control Language="C#" Inherits="Projects_Controls_SubjectList" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ChangeReason.Text %>" /></td>
        <td><stxInput:TextArea ID="ChangeReasonText" runat="server" /></td>
    </tr>
</table>
<div>
    <stxInput:TextBox ID="SearchText" runat="server" />
    <stxButton:Button runat="server" ResourceKey="Search" OnClick="SubmitButton_Click" />
</div>
<lv:SubjectSearchResultListView ID="ListView" runat="server" DataKeyNames="SubjectId">
    <HeaderTemplate><th><asp:Literal runat="server" Text="<%$ Resources:Labels, ReferenceId.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, ProjectSpecificId.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, FirstName.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, LastName.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Site.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxButton:EntityNameLinkButton runat="server" Name='<%# Container.Item.ReferenceId %>' UrlCreator='<%# PageLinks.Projects.SubjectMaintenance.UrlCreator(Container.Item.SubjectId) %>' /></td>
            <td><%# HighlightSearchResults(Container.Item.ProjectSpecificId) %></td>
            <td><%# HighlightSearchResults(Container.Item.FirstName) %></td>
            <td><%# HighlightSearchResults(Container.Item.LastName) %></td>
            <td><%# Container.Item.SiteName %></td>
        </tr>
    </ItemTemplate>
</lv:SubjectSearchResultListView>
