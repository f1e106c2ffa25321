<%@ Control Language="C#" Inherits="Projects_Controls_List" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<div>
    <stxButton:NewButton ID="NewProjectButton" runat="server" EntityResourceKey="Project" UrlCreator='<%# PageLinks.Projects.New.UrlCreator() %>' Visible='<%# AllowNew %>' />
    <stxInput:TextBox ID="SearchText" runat="server" />
</div>
<lv:ProjectListView ID="ListView" runat="server" DataKeyNames="ProjectId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, ProjectName.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, SubjectsAllowed.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td>
                <stxButton:ImageButton ID="DataDictionaryButton" runat="server" ResourceKey="DataDictionary" />
                <stxButton:ImageButton ID="ExportButton" runat="server" ResourceKey="Export" UrlCreator='<%# PageLinks.Projects.Export.UrlCreator(Container.Item.ProjectId, Container.Item.ProjectName) %>' />
                <stxButton:ImageButton ID="BackupButton" runat="server" ResourceKey="Backup" />
                <stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" />
            </td>
            <td><stxButton:EntityNameLinkButton runat="server" Name='<%# Container.Item.ProjectName %>' UrlCreator='<%# PageLinks.Projects.Overview.UrlCreator(Container.Item.ProjectId) %>' /></td>
            <td><%# Container.Item.MaxSubjectsAllowed %></td>
        </tr>
    </ItemTemplate>
</lv:ProjectListView>
