<%@ Control Language="C#" Inherits="Account_Controls_PasswordRules" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, MinimumPasswordLength.Text %>" /></td>
        <td><%= MinimumPasswordLength %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DaysPasswordIsValid.Text %>" /></td>
        <td><%= DaysPasswordIsValid %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, PasswordNonRepeatCount.Text %>" /></td>
        <td><%= PasswordNonRepeatCount %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, FailedLoginAttemptsAllowed.Text %>" /></td>
        <td><%= FailedLoginAttemptsAllowed %></td>
    </tr>
</table>
