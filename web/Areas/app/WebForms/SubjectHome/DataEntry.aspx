<%@ Page Language="C#" Inherits="CymeVik.Web.Services.Areas.app.WebForms.SubjectHome.DataEntry" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
