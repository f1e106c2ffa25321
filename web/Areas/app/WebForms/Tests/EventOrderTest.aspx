<%@ Page Language="C#" Inherits="Tests_EventOrderTest" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
        <asp:TextBox ID="TextBox" runat="server" OnTextChanged="TextBox_TextChanged" />
        <asp:TextBox ID="TextBox2" runat="server" OnTextChanged="TextBox2_TextChanged" />
        <asp:Button ID="SubmitButton" runat="server" Text="<%$ Resources:Labels, Submit.Text %>" OnClick="SubmitButton_OnClick" />
    </form>
</body>
</html>
