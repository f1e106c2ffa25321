<%@ Control Language="C#" Inherits="SystemConfiguration_ControlsSystemTools" %>
<fieldset>
    <legend><asp:Literal runat="server" Text="<%$ Resources:Labels, DatabaseTools.Text %>" /></legend>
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
    <asp:LinkButton ID="DeleteDatabaseButton" runat="server" Text="<%$ Resources:Labels, Delete.Text %>" OnClick="DeleteDatabaseButton_Click" />
</fieldset>
<asp:LinkButton runat="server" Text="<%$ Resources:Entities, Configure.Text %>" OnClick="ConfigureHttp_Click" />
<asp:LinkButton runat="server" Text="<%$ Resources:Entities, Configure.Text %>" OnClick="ConfigureHttps_Click" />
<asp:LinkButton runat="server" Text="<%$ Resources:Entities, Configure.Text %>" OnClick="ConfigureBoth_Click" />
