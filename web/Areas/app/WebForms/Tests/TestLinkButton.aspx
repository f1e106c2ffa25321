<%@ Page Language="C#" Inherits="Tests_TestLinkButton" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form id="form1" runat="server">
        <asp:LinkButton ID="Test" runat="server" />
    </form>
</body>
</html>
