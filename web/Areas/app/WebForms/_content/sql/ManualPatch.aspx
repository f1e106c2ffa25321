<%@ Page Language="C#" Inherits="_content_sql_ManualPatch" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
    </form>
</body>
</html>
