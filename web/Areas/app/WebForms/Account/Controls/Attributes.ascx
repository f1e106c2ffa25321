<%@ Control Language="C#" Inherits="Account_Controls_Attributes" %>
<%@ Register TagPrefix="stxValidators" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Username.Text %>" /></td>
        <td><stxInput:TextBox ID="UserName" runat="server" Text='<%# Entity.Username %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, FirstName.Text %>" /></td>
        <td><stxInput:TextBox ID="FirstName" runat="server" Text='<%# Entity.FirstName %>' Enabled="<%# UpdateNameInformation %>" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, MiddleInitial.Text %>" /></td>
        <td><stxInput:TextBox ID="MiddleInitial" runat="server" Text='<%# Entity.MiddleInitial %>' Enabled="<%# UpdateNameInformation %>" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LastName.Text %>" /></td>
        <td><stxInput:TextBox ID="LastName" runat="server" Text='<%# Entity.LastName %>' Enabled="<%# UpdateNameInformation %>" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EmailAddress.Text %>" /></td>
        <td><stxInput:TextBox ID="Email" runat="server" Text='<%# Entity.EmailAddress %>' Required="<%# RequireEmail %>" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Password.Text %>" /></td>
        <td>
            <stxInput:PasswordTextBox ID="Password" runat="server" ConfirmPasswordId="ConfirmPassword" />
            <stxValidators:UserPasswordValidator ID="UserPasswordValidator1" runat="server" ControlToValidate="Password" CustomerId="<%# CustomerIdBeingManaged %>" UserIdBeingManaged="<%# Entity.UserId %>" OriginalHashedPassword="<%# Entity.Password %>" />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ConfirmPassword.Text %>" /></td>
        <td><stxInput:PasswordTextBox ID="ConfirmPassword" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Active.Text %>" /></td>
        <td><stxInput:CheckBox ID="Active" runat="server" Checked='<%# Entity.IsActive %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ExpirePassword.Text %>" /></td>
        <td><stxInput:CheckBox ID="ExpirePassword" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ReceiveEncounterDueNotifications.Text %>" /></td>
        <td><stxInput:CheckBox ID="ReceiveEncounterDueNotifications" runat="server" Enabled="<%# IsSubjectAccount %>" /></td>
    </tr>
</table>
