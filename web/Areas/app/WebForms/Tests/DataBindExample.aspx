<%@ Page Language="C#" Inherits="Tests_DataBindExample" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
        <%# Name %>
    </form>
</body>
</html>
