<%@ Page Language="C#" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>CymeVik</title>
    <meta http-equiv="refresh" content="0; url=<%# ResolveUrl("~/Areas/app/WebForms/Account/Login.aspx") %>" />
</head>
<body>
    <form id="Form1" runat="server">
        <a href="<%# ResolveUrl("~/Areas/app/WebForms/Account/Login.aspx") %>">CymeVik</a>
    </form>
</body>
</html>
