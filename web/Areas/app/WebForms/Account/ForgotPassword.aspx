<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Account_ForgotPassword" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Labels, PasswordResetRequest.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:ValidationSummary runat="server" />
    <div id="LoginPanelInnerDiv" runat="server">
        <table id="ForgotPasswordTable" runat="server">
            <tr>
                <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Username.Text %>" /></td>
                <td><stxInput:TextBox ID="Username" runat="server" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Button ID="ResetPasswordButton" runat="server" Text="<%$ Resources:Labels, ResetPassword.Text %>" OnClick="ResetPassword_Click" /></td>
            </tr>
        </table>
    </div>
    <table>
        <tr id="RequestPasswordSuccessfulRow" runat="server" visible="false">
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, RequestPasswordSuccessful.Text %>" /></td>
        </tr>
    </table>
    <stxButton:LinkButton ID="ReturnToLoginPageLink" runat="server" Text="<%$ Resources:Page, Account_Shared_ReturnToLoginPage %>" NavigateUrl='<%# ResolveUrl("~/ui/login") %>' />
</asp:Content>
