<%@ Page Language="C#" Inherits="Tests_UpdatePanelJSTest" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel" runat="server">
            <ContentTemplate>
                <asp:Button ID="Submit" runat="server" Text="<%$ Resources:Labels, Submit.Text %>" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
