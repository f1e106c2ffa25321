<%@ Page Language="C#" Inherits="Core_FlashViewer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%# Server.HtmlEncode(Title) %></title></head>
<body>
    <form id="form1" runat="server">
        <object type="application/x-shockwave-flash" data="<%# Server.HtmlEncode(FlashFile) %>"></object>
    </form>
</body>
</html>
