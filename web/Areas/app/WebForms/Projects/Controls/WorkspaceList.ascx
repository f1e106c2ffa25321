<%@ Control Language="C#" Inherits="Projects_Controls_WorkspaceList" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:WorkspaceProjectListView ID="ListView" runat="server" DataKeyNames="ProjectId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, ProjectName.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxButton:DeleteButton runat="server" CommandName="DeleteItem" /></td>
            <td><%# Container.Item.ProjectName %></td>
        </tr>
    </ItemTemplate>
</lv:WorkspaceProjectListView>
