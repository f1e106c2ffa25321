<%@ Page Language="C#" Inherits="Tests_TabControl" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form id="form1" runat="server">
        <asp:LinkButton ID="Button1" runat="server" />
        <asp:LinkButton ID="Button2" runat="server" />
    </form>
</body>
</html>
