<%@ Control Language="C#" Inherits="Sessions_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="App_Code" Assembly="CymeVik.Web" %>
<lv:SessionListView ID="ListView" runat="server" DataKeyNames="SessionId">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Username.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, CustomerId.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, StartDate.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, RemainingSessionTime.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><%# Server.HtmlEncode(Container.Item.Username) %></td>
            <td><%# Container.Item.CustomerId %></td>
            <td><%# Container.Item.StartTime %></td>
            <td><%# GetSessionTimeLeft(Container) %></td>
        </tr>
    </ItemTemplate>
</lv:SessionListView>
