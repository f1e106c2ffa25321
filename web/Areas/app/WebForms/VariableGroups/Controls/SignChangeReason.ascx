<%@ Control Language="C#" Inherits="VariableGroups_Controls_SignChangeReason" %>
<table>
    <tr runat="server" visible='<%# ShowChangeReason %>'>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ChangeReason.Text %>" /></td>
        <td><stxInput:TextBox ID="ChangeReasonText" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Password.Text %>" /></td>
        <td><stxInput:TextBox ID="PasswordText" runat="server" TextMode="Password" /></td>
    </tr>
</table>
