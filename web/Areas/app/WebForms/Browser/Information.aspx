<%@ Page Language="C#" Inherits="Browser_Information" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
    <p><%# Request.Browser.Browser %> <%# Request.Browser.Version %></p>
    <p><%# Request.UserAgent %></p>
    <p><%# Request.Browser.Cookies %> <%# Request.Browser.EcmaScriptVersion %></p>
</body>
</html>
