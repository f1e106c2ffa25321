<%@ Control Language="C#" Inherits="SystemConfiguration_Controls_DatabaseCredentials" %>
<fieldset>
    <legend><asp:Literal runat="server" Text="<%$ Resources:Labels, DatabaseCredentials.Text %>" /></legend>
    <asp:RadioButtonList ID="AccountType" runat="server">
        <asp:ListItem Value="Windows" Text="<%$ Resources:Labels, WindowsAuthentication.Text %>" />
        <asp:ListItem Value="Sql" Selected="True" />
    </asp:RadioButtonList>
    <table>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Username.Text %>" /></td>
            <td><stxInput:TextBox ID="Username" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Password.Text %>" /></td>
            <td><stxInput:TextBox ID="Password" runat="server" TextMode="Password" /></td>
        </tr>
    </table>
</fieldset>
