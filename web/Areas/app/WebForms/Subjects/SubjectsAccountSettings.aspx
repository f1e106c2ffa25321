<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="CymeVik.Web.App.Subjects.SubjectsAccountSettings" %>
<%@ Register TagPrefix="account" TagName="Attributes" Src="~/Areas/app/WebForms/Account/Controls/Attributes.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, subjects.accountsettings.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton runat="server" />
    <stxToolbar:CancelButton runat="server" />
    <stxToolbar:ToolbarImageButton runat="server" ResourceKey="ResetFailedAttempts" CausesValidation="false" OnClick="ResetFailedAttempts_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxInput:ValidationSummary runat="server" />
    <account:Attributes ID="AccountSettings" runat="server" CustomerIdBeingManaged="<%# CustomerId %>" OnGetData="AccountSettings_GetData" />
    <table>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, FailedLoginAttemptsMade.Text %>" /></td>
            <td><%# UserObject.FailedLoginAttempts %></td>
        </tr>
    </table>
</asp:Content>
