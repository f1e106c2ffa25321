<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/PopupPage.Master" Inherits="FindUsages_Default" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <lv:UsingEntityWithParentListView ID="ListView" runat="server" DataSource='<%# Entity %>'>
        <HeaderTemplate><th><asp:Literal runat="server" Text="<%$ Resources:Labels, NameOfUsingEntity.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Type.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, WhereUsed.Text %>" /></th></HeaderTemplate>
        <ItemTemplate>
            <tr>
                <td><%# Eval("EntityName") %></td>
                <td><%# FormatType(Container.Item.EntityType) %></td>
                <td><%# Eval("ParentEntityName") %></td>
            </tr>
        </ItemTemplate>
    </lv:UsingEntityWithParentListView>
</asp:Content>
