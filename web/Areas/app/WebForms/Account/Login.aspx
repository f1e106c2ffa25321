<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Account_Login" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Page, Account_Login_WelcomeToCymeVik %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:ValidationSummary runat="server" />
    <table>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Username.Text %>" /></td>
            <td><stxInput:TextBox ID="Username" runat="server" Required="true" /></td>
        </tr>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Password.Text %>" /></td>
            <td><stxInput:PasswordTextBox ID="Password" runat="server" /></td>
        </tr>
        <tr>
            <td></td>
            <td>
                <asp:Button ID="LoginButton" runat="server" Text="<%$ Resources:Page, Account_Login_LoginButton %>" OnClick="LoginButton_Click" />
                <stxButton:LinkButton ID="ForgotPasswordLink" runat="server" Text="<%$ Resources:Page, Account_Login_ForgotUsernameOrPassword %>" NavigateUrl='<%# ResolveUrl("~/Areas/app/WebForms/Account/ForgotPassword.aspx") %>' />
            </td>
        </tr>
    </table>
</asp:Content>
