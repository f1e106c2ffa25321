<%@ Page Language="C#" Inherits="Tests_ListViewSort" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
        <asp:ListView ID="ListView" runat="server">
            <LayoutTemplate><table><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
            <ItemTemplate><tr><td><%# Eval("Column1") %></td><td><%# Eval("Column2") %></td></tr></ItemTemplate>
        </asp:ListView>
    </form>
</body>
</html>
