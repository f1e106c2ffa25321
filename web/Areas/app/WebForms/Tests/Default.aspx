<%@ Page Language="C#" Inherits="Tests_Default" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
    </form>
</body>
</html>
