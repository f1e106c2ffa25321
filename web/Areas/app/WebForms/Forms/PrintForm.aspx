<%@ Page Language="C#" Inherits="CymeVik.Web.App.Forms.PrintForm" %>
<%@ Reference Control="~/Areas/app/WebForms/Forms/Controls/Print.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
    <form runat="server"></form>
</body>
</html>
