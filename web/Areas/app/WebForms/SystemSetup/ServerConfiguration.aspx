<%@ Page Language="C#" Inherits="SystemSetup_ServerConfiguration" %>
<%@ Register TagPrefix="setup" TagName="ConfigurationOverview" Src="~/Areas/app/WebForms/SystemSetup/Controls/ConfigurationOverview.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
    <form id="form1" runat="server">
        <setup:ConfigurationOverview runat="server" />
    </form>
</body>
</html>
