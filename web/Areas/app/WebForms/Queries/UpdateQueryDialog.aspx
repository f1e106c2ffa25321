<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/PopupPage.Master" Inherits="Queries_UpdateQueryDialog" %>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxToolbar:SaveAndContinueButton ID="SaveAndContinueButton" runat="server" />
    <table>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
            <td><stxInput:TextBox ID="Name" runat="server" Text='<%# Entity.QueryName %>' /></td>
        </tr>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
            <td><stxInput:TextArea ID="Description" runat="server" Text='<%# Entity.Description %>' /></td>
        </tr>
    </table>
</asp:Content>
