<%@ Control Language="C#" Inherits="Medications_Controls_Attributes" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="stxVal" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, TradeName.Text %>" /></td>
        <td><stxInput:TextBox ID="TradeName" runat="server" Text='<%# Entity.TradeName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, GenericName.Text %>" /></td>
        <td><stxInput:TextBox ID="GenericName" runat="server" Text='<%# Entity.GenericName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
        <td><stxInput:TextArea ID="Description" runat="server" Text='<%# Entity.Description %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DataExportName.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="Code" runat="server" Text='<%# Entity.DataExportName %>' />
            <stxVal:CodeValidator ID="CodeValidator" runat="server" ControlToValidate="Code" EntityType="Medication" EntityNameResourceKey="Medication" OriginalValue='<%# Entity.DataExportName %>' OnValidateCodeUnique="CodeValidator_ValidateCodeUnique" />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UnitOfMeasure.Text %>" /></td>
        <td><stxDrop:ResourceDrop ID="UnitOfMeasure" runat="server" ResourceKey="UnitOfMeasure" InitialSelectedValue='<%# string.IsNullOrEmpty(Entity.UnitOfMeasure) ? null : Entity.UnitOfMeasure %>' /></td>
    </tr>
</table>
