<%@ Control Language="C#" Inherits="Projects_Controls_Expression" %>
<%@ Register TagPrefix="stxVal" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Expression.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="ExpressionText" runat="server" Text='<%# ExpressionOrDefault %>' />
            <stxVal:ExpressionValidator ID="ExpressionValidator" runat="server" ControlToValidate="ExpressionText" UserDefinedFunctionsControlId="UserDefinedFunctionsText" OriginalExpression='<%# Entity.VariableExpression == null ? null : Entity.VariableExpression.Expression %>' OriginalUserDefinedFunction='<%# Entity.VariableExpression == null ? null : Entity.VariableExpression.UserDefinedFunctions %>' OnCustomValidation="ExpressionValidator_CustomValidation" OnGetAliasProvider="ExpressionValidator_GetAliasProvider" />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UserDefinedFunctions.Text %>" /></td>
        <td><stxInput:CodeTextArea ID="UserDefinedFunctionsText" runat="server" Text='<%# UserDefinedFunctionsOrDefault %>' /></td>
    </tr>
</table>
