<%@ Page Language="C#" Inherits="Tests_ButtonTest" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
        <asp:Button ID="Blah" runat="server" OnClick="Blah_Click" />
        <asp:Panel ID="Panel" runat="server" />
    </form>
</body>
</html>
