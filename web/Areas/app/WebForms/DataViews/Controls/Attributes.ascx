<%@ Control Language="C#" Inherits="DataViews_Controls_Attributes" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><stxInput:TextBox ID="Name" runat="server" Text='<%# Entity.DataViewDefinitionName %>' /></td>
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
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DataSet.Text %>" /></td>
        <td><stxDrop:EntityDrop ID="DataSetDrop" runat="server" AutoPostBack="true" Entities='<%# DataSets %>' InitialSelectedValue='<%# Entity.DataSetId %>' OnSelectedIndexChanged="DataSetDrop_SelectedIndexChanged" /></td>
    </tr>
</table>
