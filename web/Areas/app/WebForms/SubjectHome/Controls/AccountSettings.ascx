<%@ Control Language="C#" Inherits="SubjectHome_Controls_AccountSettings" %>
<%@ Register TagPrefix="stxValidators" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Username.Text %>" /></td>
        <td><stxInput:TextBox ID="UserName" runat="server" Text='<%# Entity.Username %>' /></td>
    </tr>
    <tr runat="server" visible="<%# ShowName %>">
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, FirstName.Text %>" /></td>
        <td><stxInput:TextBox ID="FirstName" runat="server" Text='<%# Entity.FirstName %>' Enabled="false" /></td>
    </tr>
    <tr runat="server" visible="<%# ShowName %>">
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, MiddleInitial.Text %>" /></td>
        <td><stxInput:TextBox ID="MiddleInitial" runat="server" Text='<%# Entity.MiddleInitial %>' Enabled="false" /></td>
    </tr>
    <tr runat="server" visible="<%# ShowName %>">
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LastName.Text %>" /></td>
        <td><stxInput:TextBox ID="LastName" runat="server" Text='<%# Entity.LastName %>' Enabled="false" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EmailAddress.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="Email" runat="server" Text='<%# Entity.EmailAddress %>' />
            <stxValidators:EmailAddressValidator ID="EmailAddressValidator1" runat="server" ControlToValidate="Email" />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, RecieveEncounterDueNotifications.Text %>" /></td>
        <td><asp:CheckBox ID="RecieveEncounterDueNotifications" runat="server" /></td>
    </tr>
</table>
