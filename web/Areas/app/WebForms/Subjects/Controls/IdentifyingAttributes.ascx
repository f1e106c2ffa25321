<%@ Control Language="C#" Inherits="Subjects_Controls_IdentifyingAttributes" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ReferenceId.Text %>" /></td>
        <td><stxInput:TextBox ID="ReferenceId" runat="server" Text='<%# Entity.ReferenceId %>' /></td>
    </tr>
    <tr runat="server" visible="<%# ShowNameFields %>">
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, FirstName.Text %>" /></td>
        <td><stxInput:TextBox ID="FirstName" runat="server" Text='<%# Entity.FirstName %>' /></td>
    </tr>
    <tr runat="server" visible="<%# ShowNameFields %>">
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, MiddleInitial.Text %>" /></td>
        <td><stxInput:TextBox ID="MiddleInitial" runat="server" Text='<%# Entity.MiddleInitial %>' /></td>
    </tr>
    <tr runat="server" visible="<%# ShowNameFields %>">
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LastName.Text %>" /></td>
        <td><stxInput:TextBox ID="LastName" runat="server" Text='<%# Entity.LastName %>' /></td>
    </tr>
</table>
