<%@ Page Language="C#" Inherits="Z_JavaScript_Tests_TestHarness" %>
<%@ Register TagPrefix="jsTests" TagName="VariableGroupPanel" Src="~/Areas/app/WebForms/Z-JavaScriptTests/Controls/VariableGroupPanel.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form runat="server">
        <asp:Repeater runat="server" DataSource="<%# Tests %>">
            <ItemTemplate><div><a href="Tests/<%# Container.DataItem %>.js"><%# Container.DataItem %></a></div></ItemTemplate>
        </asp:Repeater>
        <jsTests:VariableGroupPanel runat="server" />
    </form>
</body>
</html>
