<%@ Page Language="C#" Inherits="Browser_NoScript" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
    <div id="Div1" runat="server"></div>
    <div id="Div5" runat="server"></div>
    <div id="Div2" runat="server"></div>
    <div id="Div6" runat="server"><a href="<%= ResolveUrl("~/ui/login") %>"><asp:Literal runat="server" Text="<%$ Resources:Page, Account_Shared_ReturnToLoginPage %>" /></a></div>
</body>
</html>
