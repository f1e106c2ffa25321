<%@ Control Language="C#" Inherits="CymeVik.Web.App.PdfDocument.Controls.Header" %>
<%@ Register TagPrefix="stxEditor" Namespace="CymeVik.Web.UI.Controls.Input" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Height.Text %>" /></td>
        <td><stxInput:TextBox ID="Height" runat="server" Metadata='<%# HeaderHeight %>' Text='<%# Entity.Height %>' /></td>
    </tr>
</table>
<stxEditor:Editor ID="Editor" runat="server" Content='<%# Entity.HtmlTemplate %>' />
