<%@ Control Language="C#" Inherits="Files_Controls_Attributes" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><stxInput:TextBox ID="Name" runat="server" Text='<%# Entity.FileDefinitionName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Code.Text %>" /></td>
        <td><stxInput:TextBox ID="Code" runat="server" Text='<%# Entity.Code %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
        <td><stxInput:TextArea ID="Description" runat="server" Text='<%# Entity.Description %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, File.Text %>" /></td>
        <td><stxInput:FileUpload ID="File" runat="server" DocumentInfo='<%# Entity.Document %>' /></td>
    </tr>
</table>
