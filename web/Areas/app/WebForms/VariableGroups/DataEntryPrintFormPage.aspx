<%@ Page Language="C#" Inherits="CymeVik.Web.Services.Areas.app.WebForms.VariableGroups.DataEntryPrintFormPage" %>
<%@ Register TagPrefix="dep" Namespace="CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore" Assembly="CymeVik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title></title>
    <link id="SmallCss" runat="server" />
    <link id="MediumCss" runat="server" />
    <link id="LargeCss" runat="server" />
</head>
<body>
    <form id="form1" runat="server">
        <dep:DataEntryPanel ID="VariableGroupPanel" runat="server" DisplayContext-ItemProvider='<%# Provider %>' DisplayContext-Project='<%# ProjectValue %>' />
    </form>
</body>
</html>
