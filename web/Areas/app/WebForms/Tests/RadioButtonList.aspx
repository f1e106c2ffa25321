<%@ Page Language="C#" Inherits="Tests_RadioButtonList" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
        <asp:RadioButtonList ID="List" runat="server" />
    </form>
</body>
</html>
