<%@ Page Language="C#" Inherits="Tests_ValidationSummary" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form id="form1" runat="server">
        <asp:ValidationSummary runat="server" />
        <asp:Button ID="GetError" runat="server" Text="<%$ Resources:Labels, Submit.Text %>" OnClick="GetError_Click" />
    </form>
</body>
</html>
