<%@ Page Language="C#" Inherits="Tests_VGPTest" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form id="form1" runat="server">
        <telerik:RadDatePicker ID="RDP" runat="server" />
    </form>
</body>
</html>
