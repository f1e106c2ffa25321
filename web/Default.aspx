<%@ Page Language="C#" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title></title>
    <meta http-equiv="refresh" content="0; url=<%# ResolveUrl("~/ui/login") %>" />
</head>
<body>
    <form id="Form1" runat="server">
        <a href="<%# ResolveUrl("~/ui/login") %>"><asp:Literal runat="server" Text="<%$ Resources:Page, Account_Login_LoginButton %>" /></a>
    </form>
</body>
</html>
