<%@ Control Language="C#" Inherits="RecodedVariables_Controls_Attributes" %>
<%@ Register TagPrefix="stxVal" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayName.Text %>" /></td>
        <td><stxInput:TextBox ID="DisplayName" runat="server" Text='<%# Entity.DisplayName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
        <td><stxInput:TextArea ID="Description" runat="server" Text='<%# Entity.Description %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Code.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="Code" runat="server" Text='<%# Entity.DataExportName %>' />
            <stxVal:CodeValidator ID="CodeValidator" runat="server" ControlToValidate="Code" EntityType="DataSetOutputVariable" OriginalValue='<%# Entity.DataExportName %>' OnValidateCodeUnique="CodeValidator_ValidateCodeUnique" />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IncludeMissingValues.Text %>" /></td>
        <td><stxInput:CheckBox ID="IncludeMissingValueCheckBox" runat="server" Checked='<%# Entity.IncludeMissingValues %>' /></td>
    </tr>
</table>
