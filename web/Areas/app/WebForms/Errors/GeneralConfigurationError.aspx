<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Errors.master" Inherits="Errors_GeneralConfigurationError" %>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <h1><asp:Literal runat="server" Text="<%$ Resources:Pages, systemconfiguration.invalid.Text %>" /></h1>
    <p><asp:Literal runat="server" Text="<%$ Resources:Pages, systemconfiguration.invalid.Description %>" /></p>
    <asp:ValidationSummary runat="server" />
    <table>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Username.Text %>" /></td>
            <td><stxInput:TextBox ID="Username" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Password.Text %>" /></td>
            <td><stxInput:TextBox ID="Password" runat="server" TextMode="Password" /></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="LoginButton" runat="server" Text="<%$ Resources:Page, Account_Login_LoginButton %>" OnClick="LoginButton_Click" /></td>
        </tr>
    </table>
</asp:Content>
