<%@ Page Language="C#" Inherits="Tests_UpdatePanelEmbedded" %>
<!DOCTYPE html>
<html>
<head runat="server"></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager runat="server" />
        <asp:UpdatePanel ID="Embedded" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <asp:Button ID="Submit" runat="server" Text="<%$ Resources:Labels, Submit.Text %>" OnClick="Submit_Click" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
