<%@ Control Language="C#" Inherits="Tables_Controls_Attributes" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<%@ Import Namespace="CymeVik.Common.Core.Workspaces" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><stxInput:TextBox ID="Name" runat="server" Text='<%# Entity.TableDefinitionName %>' /></td>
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
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Layout.Text %>" /></td>
        <td><stxDrop:EnumDrop ID="LayoutDrop" runat="server" EnumType='<%# typeof(TableLayoutType) %>' InitialSelectedValue='<%# Entity.TableLayoutType %>' /></td>
    </tr>
</table>
