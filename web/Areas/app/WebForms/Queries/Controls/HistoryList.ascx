<%@ Control Language="C#" Inherits="Queries_Controls_HistoryList" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:QueryHistoryListView ID="ListView" runat="server">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, EventDate.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Status.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Reason.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><%# Container.Item.EventDate %></td>
            <td><%# Container.Item.Status %></td>
            <td><%# Container.Item.Reason %> <%# Server.HtmlEncode(Container.Item.OtherReason) %></td>
        </tr>
    </ItemTemplate>
</lv:QueryHistoryListView>
