<%@ Control Language="C#" Inherits="CymeVik.Web.App.PdfDocument.Controls.Footer" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Height.Text %>" /></td>
        <td><stxInput:TextBox ID="Height" runat="server" Metadata='<%# FooterHeight %>' Text='<%# Entity.Height %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Template.Text %>" /></td>
        <td>
            <stxDrop:ResourceDrop ID="HorizontalTextAlignment" runat="server" ResourceKey="HorizontalTextAlignment" InitialSelectedValue='<%# (int)Entity.HorizontalTextAlignment %>' />
            <stxInput:TextBox ID="FooterTemplate" runat="server" Metadata='<%# Template %>' Text='<%# Entity.Text %>' />
        </td>
    </tr>
</table>
