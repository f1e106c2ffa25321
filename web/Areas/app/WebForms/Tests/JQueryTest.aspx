<%@ Page Language="C#" Inherits="Tests_JQueryTest" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
    </form>
</body>
</html>
