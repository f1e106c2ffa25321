<%@ Page Language="C#" Inherits="_content_sql_ManualCreation" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
    </form>
</body>
</html>
