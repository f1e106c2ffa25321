<%@ Page Language="C#" Inherits="Tests_TelerikEditorHtml" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form id="form1" runat="server">
        <telerik:RadEditor ID="Editor" runat="server" />
    </form>
</body>
</html>
