<%@ Page Language="C#" Inherits="Tests_UpdatablePagingListView" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
        <asp:PlaceHolder ID="HelloPlaceHolder" runat="server"><%# MyText %></asp:PlaceHolder>
        <asp:TextBox ID="BlahText" runat="server" />
        <asp:TextBox ID="PreDataBindValueText" runat="server" />
        <asp:ListView ID="ListView" runat="server">
            <LayoutTemplate><table><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
            <ItemTemplate><tr><td><asp:TextBox ID="ID" runat="server" Text='<%# Eval("Id") %>' /></td><td><asp:TextBox ID="Name" runat="server" Text='<%# Eval("Name") %>' /></td></tr></ItemTemplate>
        </asp:ListView>
    </form>
</body>
</html>
