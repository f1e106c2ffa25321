<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Account_ChangePassword" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Page, Account_ChangePassword_Title %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:ValidationSummary runat="server" />
    <table id="ChangePasswordTable" runat="server">
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Password.Text %>" /></td>
            <td><stxInput:PasswordTextBox ID="Password" runat="server" ConfirmPasswordId="ConfirmPassword" /></td>
        </tr>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ConfirmPassword.Text %>" /></td>
            <td><stxInput:PasswordTextBox ID="ConfirmPassword" runat="server" /></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="ChangePasswordButton" runat="server" Text="<%$ Resources:Page, Account_ChangePassword_ChangePasswordButton %>" OnClick="ChangePassword_Click" /></td>
        </tr>
    </table>
    <stxButton:LinkButton ID="ReturnToLoginPageLink" runat="server" Visible="false" Text="<%$ Resources:Page, Account_Shared_ReturnToLoginPage %>" NavigateUrl="Login.aspx" />
</asp:Content>
