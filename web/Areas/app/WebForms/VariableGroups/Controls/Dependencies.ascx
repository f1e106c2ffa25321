<%@ Control Language="C#" Inherits="VariableGroups_Controls_Dependencies" %>
<%@ Register TagPrefix="stxVal" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Expression.Text %>" /></td>
        <td><stxInput:TextBox ID="ExpressionText" runat="server" Text='<%# ExpressionOrDefault %>' ReadOnly='<%# IsReadOnly %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UserDefinedFunctions.Text %>" /></td>
        <td><stxInput:CodeTextArea ID="UserDefinedFunctionsText" runat="server" Text='<%# UserDefinedFunctionsOrDefault %>' ReadOnly='<%# IsReadOnly %>' /></td>
    </tr>
</table>
<stxVal:ExpressionValidator ID="ExpressionValidator" runat="server" ControlToValidate="ExpressionText" UserDefinedFunctionsControlId="UserDefinedFunctionsText" IsDependency="true"
    OnCustomValidation="ExpressionValidator_CustomValidation" OnGetAliasProvider="ExpressionValidator_GetAliasProvider" />
