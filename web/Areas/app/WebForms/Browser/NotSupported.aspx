<%@ Page Language="C#" Inherits="Browser_NotSupported" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
    <form runat="server">
        <p><%= Server.HtmlEncode(Request.Browser.Browser + " " + Request.Browser.Version) %></p>
        <asp:CheckBox ID="WarnAboutBrowserCheckbox" runat="server" Checked="true" />
        <stxButton:LinkButton ID="NavigateButton" runat="server" Text="<%$ Resources:Labels, ContinueButton.Text %>" OnClick="NavigateButton_Click" />
    </form>
</body>
</html>
