<%@ Page Language="C#" Inherits="CymeVik.Web.Services.Areas.app.WebForms.SubjectHome.DataEntry" %>
<%@ Register TagPrefix="subjectHome" TagName="DataEntry" Src="~/Areas/app/WebForms/SubjectHome/Controls/DataEntry.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
    <subjectHome:DataEntry ID="Form" runat="server" />
</body>
</html>
