<%@ Control Language="C#" Inherits="Intervals_Controls_ScreeningExpression" %>
<%@ Register TagPrefix="stxVal" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<div id="ScreeningExpressionWarning" runat="server"></div>
<div id="SubjectsNotAtCurrentVersionScreeningWarning" runat="server"></div>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Expression.Text %>" /></td>
        <td><stxInput:TextBox ID="Expression" runat="server" Text='<%# ExpressionOrDefault %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UserDefinedFunctions.Text %>" /></td>
        <td><stxInput:CodeTextArea ID="UserDefinedFunctions" runat="server" Text='<%# UserDefinedFunctionsOrDefault %>' /></td>
    </tr>
</table>
<stxVal:ExpressionValidator ID="ExpressionValidator" runat="server" ControlToValidate="Expression" UserDefinedFunctionsControlId="UserDefinedFunctions" IsDependency="false"
    OriginalExpression='<%# ExpressionOrDefault %>' OriginalUserDefinedFunction='<%# UserDefinedFunctionsOrDefault %>'
    OnCustomValidation="ExpressionValidator_CustomValidation" OnGetAliasProvider="ExpressionValidator_GetAliasProvider" />
