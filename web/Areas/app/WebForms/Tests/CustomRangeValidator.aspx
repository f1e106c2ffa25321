<%@ Page Language="C#" Inherits="Tests_CustomRangeValidator" %>
<%@ Register TagPrefix="validators" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
        <asp:TextBox ID="Value" runat="server" />
        <validators:RangeValidator ID="RangeValidator" runat="server" ControlToValidate="Value" ErrorMessage="<%$ Resources:ErrorMessages, OutOfRange %>" />
        <asp:Button ID="ServerValidate" runat="server" Text="<%$ Resources:ToolbarButtons, Validate.Text %>" OnClick="ServerValidate_Click" />
    </form>
</body>
</html>
