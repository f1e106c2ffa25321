<%@ Page Language="C#" Inherits="Tests_LinkButtonOnClientClick" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
        <asp:LinkButton ID="LinkButton" runat="server" OnClick="LinkButton_Click" />
    </form>
</body>
</html>
