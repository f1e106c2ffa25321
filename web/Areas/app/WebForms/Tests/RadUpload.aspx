<%@ Page Language="C#" Inherits="Tests_RadUpload" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
        <telerik:RadUpload ID="Upload" runat="server" />
        <asp:Button ID="SaveButton" runat="server" Text="<%$ Resources:Labels, Save.Text %>" OnClick="SaveButton_Click" />
    </form>
</body>
</html>
