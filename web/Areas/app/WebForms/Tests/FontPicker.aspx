<%@ Page Language="C#" Inherits="Tests_FontPicker" %>
<%@ Register TagPrefix="controls" Namespace="CymeVik.Web.UI.App_Code.Controls" Assembly="CymeVik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
        <controls:FontInfoSelector runat="server" OnChanged="OnChanged" />
        <asp:PlaceHolder ID="Results" runat="server" />
    </form>
</body>
</html>
