<%@ Page Language="C#" Inherits="Browser_NoCookies" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Cookies</title></head>
<body>
    <div id="Div1" runat="server">Your browser does not accept cookies.</div>
    <div id="Div2" runat="server">CymeVik needs cookies to keep you signed in.</div>
    <div id="Div3" runat="server">Turn on cookies for this site in your browser's settings,</div>
    <div id="Div4" runat="server">then <a href="<%= ResolveUrl("~/Areas/app/WebForms/Account/Login.aspx") %>">sign in again</a>.</div>
</body>
</html>
