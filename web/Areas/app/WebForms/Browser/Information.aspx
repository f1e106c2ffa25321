<%@ Page Language="C#" Inherits="Browser_Information" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Browser</title></head>
<body>
    <p><%# Request.Browser.Browser %> <%# Request.Browser.Version %></p>
    <p><%# Request.UserAgent %></p>
    <p>Cookies: <%# Request.Browser.Cookies %>, JavaScript: <%# Request.Browser.EcmaScriptVersion.Major >= 1 %></p>
</body>
</html>
