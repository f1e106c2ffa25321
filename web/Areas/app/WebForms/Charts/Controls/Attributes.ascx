<%@ Control Language="C#" Inherits="Charts_Controls_Attributes" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><stxInput:TextBox ID="Name" runat="server" Text='<%# Entity.ChartDefinitionName %>' /></td>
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
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DataView.Text %>" /></td>
        <td><stxDrop:EntityDrop ID="DataViewDrop" runat="server" Entities='<%# DataViews %>' InitialSelectedValue='<%# Entity.DataViewDefinitionId %>' /></td>
    </tr>
</table>
