<%@ Page Language="C#" Inherits="Browser_MultipleBrowserWindowDetection" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
    <a href="<%= ResolveUrl("~/ui/login") %>"><asp:Literal runat="server" Text="<%$ Resources:Page, Account_Shared_ReturnToLoginPage %>" /></a>
</body>
</html>
