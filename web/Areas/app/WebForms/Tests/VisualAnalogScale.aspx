<%@ Page Language="C#" Inherits="Tests_VisualAnalogScale" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
