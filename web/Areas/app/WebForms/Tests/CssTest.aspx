<%@ Page Language="C#" Inherits="Tests_CssTest" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
