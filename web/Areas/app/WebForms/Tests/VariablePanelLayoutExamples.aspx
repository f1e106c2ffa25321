<%@ Page Language="C#" Inherits="Tests_VariablePanelLayoutExamples" %>
<%@ Register TagPrefix="tests" TagName="VariablePanel" Src="~/Areas/app/WebForms/Tests/VariablePanel.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form id="form1" runat="server">
        <tests:VariablePanel runat="server" />
    </form>
</body>
</html>
