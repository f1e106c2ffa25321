<%@ Control Language="C#" Inherits="SubjectNotifications_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:NotificationLogResultListView ID="ListView" runat="server">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, ReferenceId.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Username.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, EmailAddress.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Project.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, SentDate.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><%# Server.HtmlEncode(Container.Item.ReferenceId) %></td>
            <td><%# Server.HtmlEncode(Container.Item.Username) %></td>
            <td><%# Server.HtmlEncode(Container.Item.EmailAddress) %></td>
            <td><%# Server.HtmlEncode(Container.Item.ProjectName) %></td>
            <td><%# Container.Item.DateSent %></td>
        </tr>
    </ItemTemplate>
</lv:NotificationLogResultListView>
