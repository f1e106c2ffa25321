<%@ Page Language="C#" Inherits="Tests_VariablePanelTest" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form id="form1" runat="server">
        <script type="text/javascript">
<%# GetCode() %>
        </script>
    </form>
</body>
</html>
