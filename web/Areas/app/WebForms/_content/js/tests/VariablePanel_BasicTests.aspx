<%@ Page Language="C#" Inherits="_content_js_tests_VariablePanel_BasicTests" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
    </form>
</body>
</html>
