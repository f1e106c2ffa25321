<%@ Control Language="C#" Inherits="DataSets_Controls_WorkspaceList" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<stxButton:NewButton ID="NewButton" runat="server" OnClick="NewButton_Click" />
<lv:WorkspaceDataSetListView ID="ListView" runat="server" DataKeyNames="EntityId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Project.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td>
                <stxButton:CopyButton runat="server" CommandName="CopyItem" />
                <stxButton:DeleteButton runat="server" CommandName="DeleteItem" />
            </td>
            <td><%# Eval("Name") %></td>
            <td><%# Eval("ProjectName") %></td>
        </tr>
    </ItemTemplate>
</lv:WorkspaceDataSetListView>
