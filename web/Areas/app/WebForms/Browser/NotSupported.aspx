<%@ Page Language="C#" Inherits="Browser_NotSupported" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Browser</title></head>
<body>
    <form runat="server">
        <p>This browser is not supported: <%= Server.HtmlEncode(Request.Browser.Browser + " " + Request.Browser.Version) %></p>
        <asp:CheckBox ID="WarnAboutBrowserCheckbox" runat="server" Checked="true" Text="Warn me again" />
        <stxButton:LinkButton ID="NavigateButton" runat="server" Text="<%$ Resources:Labels, ContinueButton.Text %>" OnClick="NavigateButton_Click" />
    </form>
</body>
</html>
