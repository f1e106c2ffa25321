<%@ Page Language="C#" Inherits="Tests_TabControlTab0" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form id="form1" runat="server">
        <asp:LinkButton ID="Button3" runat="server" />
    </form>
</body>
</html>
