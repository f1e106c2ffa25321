<%@ Page Language="C#" Inherits="CymeVik.Web.App.Tests.JsLintTest" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
