<%@ Control Language="C#" Inherits="Workspaces_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<stxInput:TextBox ID="SearchText" runat="server" />
<stxButton:Button runat="server" ResourceKey="Submit" OnClick="SubmitButton_Click" />
<lv:DisplayWorkspaceListView ID="ListView" runat="server" DataKeyNames="EntityId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Projects.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td>
                <stxButton:CopyButton ID="CopyButton" runat="server" CommandName="CopyItem" />
                <stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" />
            </td>
            <td><%# Eval("Name") %></td>
            <td><%# Eval("Description") %></td>
            <td><%# Eval("ProjectCount") %></td>
        </tr>
    </ItemTemplate>
</lv:DisplayWorkspaceListView>
