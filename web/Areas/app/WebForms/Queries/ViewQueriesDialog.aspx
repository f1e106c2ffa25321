<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/PopupPage.Master" Inherits="Queries_ViewQueriesDialog" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <lv:QueryListView ID="ListView" runat="server" DataSource='<%# QueryList_GetData() %>'>
        <HeaderTemplate>
            <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th>
            <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></th>
            <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Status.Text %>" /></th>
        </HeaderTemplate>
        <ItemTemplate>
            <tr>
                <td><%# Server.HtmlEncode(Container.Item.QueryName) %></td>
                <td><%# Server.HtmlEncode(Container.Item.Description) %></td>
                <td><%# Container.Item.Status %></td>
            </tr>
        </ItemTemplate>
    </lv:QueryListView>
</asp:Content>
