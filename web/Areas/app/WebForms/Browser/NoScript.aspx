<%@ Page Language="C#" Inherits="Browser_NoScript" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>JavaScript</title></head>
<body>
    <div id="Div1" runat="server">JavaScript is turned off in your browser.</div>
    <div id="Div5" runat="server">CymeVik needs JavaScript.</div>
    <div id="Div2" runat="server">Turn on JavaScript for this site in your browser's settings,</div>
    <div id="Div6" runat="server">then <a href="<%= ResolveUrl("~/Areas/app/WebForms/Account/Login.aspx") %>">sign in again</a>.</div>
</body>
</html>
