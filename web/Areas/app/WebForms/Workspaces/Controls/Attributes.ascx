<%@ Control Language="C#" Inherits="Workspaces_Controls_Attributes" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><stxInput:TextBox ID="WorkspaceName" runat="server" Text='<%# Entity.WorkspaceName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
        <td><stxInput:TextArea ID="Description" runat="server" Text='<%# Entity.Description %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Active.Text %>" /></td>
        <td><stxInput:CheckBox ID="Active" runat="server" Checked='<%# Entity.IsActive %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Public.Text %>" /></td>
        <td><stxInput:CheckBox ID="Public" runat="server" Checked='<%# Entity.IsPublic %>' /></td>
    </tr>
</table>
