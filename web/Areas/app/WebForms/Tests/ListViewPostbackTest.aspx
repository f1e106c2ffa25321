<%@ Page Language="C#" Inherits="Tests_ListViewPostbackTest" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
        <asp:ListView ID="ListView" runat="server" DataKeyNames="Id">
            <LayoutTemplate><table><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
            <ItemTemplate><tr><td><%# Eval("Name") %></td></tr></ItemTemplate>
        </asp:ListView>
        <asp:Button ID="Submit" runat="server" Text="<%$ Resources:Labels, Submit.Text %>" OnClick="Submit_Click" />
    </form>
</body>
</html>
