<%@ Control Language="C#" Inherits="Customers_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<stx:EntityDescriptionPanel ID="EntityDescriptionPanel1" runat="server" />
<lv:CustomerListView ID="ListView" runat="server" DataKeyNames="CustomerId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, CustomerName.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" /></td>
            <td><%# Container.Item.CustomerName %></td>
            <td><%# Container.Item.Description %></td>
        </tr>
    </ItemTemplate>
</lv:CustomerListView>
