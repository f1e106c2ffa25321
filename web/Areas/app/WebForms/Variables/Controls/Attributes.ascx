<%@ Control Language="C#" Inherits="Variables_Controls_Attributes" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="stxVal" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><stxInput:TextBox ID="NameText" runat="server" Text='<%# Entity.VariableName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
        <td><stxInput:TextArea ID="DescriptionText" runat="server" Text='<%# Entity.Description %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DataEntryPrompt.Text %>" /></td>
        <td><stxInput:TextArea ID="DataEntryPromptText" runat="server" Text='<%# Entity.DataEntryPrompt %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AnswerControlSuffix.Text %>" /></td>
        <td><stxInput:TextArea ID="AnswerControlSuffixText" runat="server" Text='<%# AnswerControlSuffix %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Code.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="Code" runat="server" Text='<%# Entity.DataExportName %>' />
            <stxVal:CodeValidator ID="CodeValidator" runat="server" ControlToValidate="Code" EntityType="Variable" OriginalValue='<%# Entity.DataExportName %>' OnValidateCodeUnique="CodeValidator_ValidateCodeIsUnique" />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, VariableType.Text %>" /></td>
        <td><stxDrop:ResourceDrop ID="VariableTypeDrop" runat="server" ResourceKey="VariableType" InitialSelectedValue='<%# Entity.VariableTypeId > 0 ? Entity.VariableTypeId.ToString() : null %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Length.Text %>" /></td>
        <td><stxInput:TextBox ID="Length" runat="server" Text='<%# Entity.FieldSize %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, NumberOfTextLines.Text %>" /></td>
        <td><stxInput:TextBox ID="NumberOfLines" runat="server" Text='<%# Entity.NumberOfTextLines %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Multiline.Text %>" /></td>
        <td><stxInput:CheckBox ID="MultilineCheckBox" runat="server" Checked='<%# Entity.Multiline %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, MinimumValue.Text %>" /></td>
        <td><stxInput:TextBox ID="MinimumValue" runat="server" Text='<%# Entity.MinValue %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, MaximumValue.Text %>" /></td>
        <td><stxInput:TextBox ID="MaximumValue" runat="server" Text='<%# Entity.MaxValue %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DefaultValue.Text %>" /></td>
        <td><stxInput:TextBox ID="DefaultValue" runat="server" Text='<%# Entity.DefaultValue %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Expression.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="Expression" runat="server" Text='<%# Entity.Expression %>' />
            <stxVal:ExpressionValidator ID="ExpressionValidator" runat="server" ControlToValidate="Expression" UserDefinedFunctionsControlId="UserDefinedFunctions" IsDependency="false"
                OriginalExpression='<%# Entity.Expression %>' OriginalUserDefinedFunction='<%# Entity.UserDefinedFunctions %>'
                OnCustomValidation="ExpressionValidator_CustomValidation" OnGetAliasProvider="ExpressionValidator_GetAliasProvider" />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UserDefinedFunctions.Text %>" /></td>
        <td><stxInput:TextArea ID="UserDefinedFunctions" runat="server" Text='<%# Entity.UserDefinedFunctions %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IncludeMissingValues.Text %>" /></td>
        <td><stxInput:CheckBox ID="IncludeMissingValuesCheckBox" runat="server" Checked='<%# Entity.IncludeMissingValuesForExpression %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Required.Text %>" /></td>
        <td><stxDrop:ResourceDrop ID="RequiredType" runat="server" ResourceKey="RequiredType" InitialSelectedValue='<%# Entity.RequiredTypeId > 0 ? Entity.RequiredTypeId.ToString() : null %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Active.Text %>" /></td>
        <td><stxInput:CheckBox ID="ActiveCheckBox" runat="server" Checked='<%# Entity.IsActive %>' Enabled='<%# CanMakeInactive %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Exportable.Text %>" /></td>
        <td><stxInput:CheckBox ID="ExportableCheckBox" runat="server" Checked='<%# Entity.IsExportable %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, TrackHistory.Text %>" /></td>
        <td><stxInput:CheckBox ID="TrackHistoryCheckBox" runat="server" Checked='<%# Entity.TrackHistory %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AllowDoubleDataEntry.Text %>" /></td>
        <td><asp:CheckBox ID="AllowDoubleDataEntryCheckBox" runat="server" Checked='<%# Entity.AllowDoubleDataEntry %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IsDeathDate.Text %>" /></td>
        <td><stxInput:CheckBox ID="IsDeathDate" runat="server" Checked='<%# Entity.IsDeathDate %>' Visible='<%# ShowIsDeathDateIfDate %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IsDiscontinuationDate.Text %>" /></td>
        <td><stxInput:CheckBox ID="IsDiscontinuationDate" runat="server" Checked='<%# Entity.IsDiscontinuationDate %>' Visible='<%# ShowIsDiscontinuationDateIfDate %>' /></td>
    </tr>
</table>
