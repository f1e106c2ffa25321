<%@ Page Language="C#" Inherits="Tests_TestTimer" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager" runat="server" />
        <asp:LinkButton ID="LinkButton1" runat="server" />
    </form>
</body>
</html>
