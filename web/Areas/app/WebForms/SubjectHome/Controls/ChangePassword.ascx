<%@ Control Language="C#" Inherits="SubjectHome_Controls_ChangePassword" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, CurrentPassword.Text %>" /></td>
        <td><stxInput:TextBox ID="Password" runat="server" TextMode="Password" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, NewPassword.Text %>" /></td>
        <td><stxInput:PasswordTextBox ID="NewPassword" runat="server" ConfirmPasswordId="ConfirmPassword" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ConfirmPassword.Text %>" /></td>
        <td><stxInput:PasswordTextBox ID="ConfirmPassword" runat="server" /></td>
    </tr>
</table>
