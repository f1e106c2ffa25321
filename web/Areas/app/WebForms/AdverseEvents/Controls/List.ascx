<%@ Control Language="C#" Inherits="AdverseEvents_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:AdverseEventListView ID="ListView" runat="server" DataKeyNames="AdverseEventId">
    <HeaderTemplate>
        <th></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, BeginDate.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" /></td>
            <td><%# Server.HtmlEncode(Container.Item.AdverseEventName) %></td>
            <td><%# Container.Item.BeginDate.ToShortDateString() %></td>
        </tr>
    </ItemTemplate>
</lv:AdverseEventListView>
