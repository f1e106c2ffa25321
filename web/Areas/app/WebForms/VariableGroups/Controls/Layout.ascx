<%@ Control Language="C#" Inherits="VariableGroups_Controls_Layout" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="stxEditor" Namespace="CymeVik.Web.UI.Controls.Input" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary1" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AddPageBreakBefore.Text %>" /></td>
        <td><stxInput:CheckBox ID="AddPageBreakBeforeCheckBox" runat="server" Checked='<%# Entity.HasPageBreakBefore %>' Enabled='<%# !IsReadOnly %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayName.Text %>" /></td>
        <td><stxInput:CheckBox ID="DisplayNameCheckBox" runat="server" Checked='<%# Entity.IsNameDisplayed %>' Enabled='<%# !IsReadOnly %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayVariableNumbers.Text %>" /></td>
        <td><stxInput:CheckBox ID="DisplayVariableNumbersCheckBox" runat="server" Checked='<%# Entity.DisplayVariableNumbers %>' Enabled='<%# !IsReadOnly %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayRequiredFieldIndicators.Text %>" /></td>
        <td><stxInput:CheckBox ID="DisplayRequiredFieldIndicatorsCheckBox" runat="server" Checked='<%# Entity.DisplayRequiredFieldIndicators %>' Enabled='<%# !IsReadOnly %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LayoutTemplateType.Text %>" /></td>
        <td><stxDrop:ResourceDrop ID="LayoutTemplateDrop" runat="server" ResourceKey="VariableGroupLayoutTemplate" InitialSelectedValue='<%# Entity.LayoutTemplateTypeId %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LeftColumnWidth.Text %>" /></td>
        <td><stxInput:TextBox ID="DefaultLeftColumnWidthText" runat="server" Text='<%# Entity.DefaultLeftColumnWidth %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, RightColumnWidth.Text %>" /></td>
        <td><stxInput:TextBox ID="DefaultRightColumnWidthText" runat="server" Text='<%# Entity.DefaultRightColumnWidth %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DefaultPromptWidth.Text %>" /></td>
        <td><stxInput:TextBox ID="DefaultPromptWidthText" runat="server" Text='<%# Entity.DefaultPromptWidth %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DefaultAnswerWidth.Text %>" /></td>
        <td><stxInput:TextBox ID="DefaultAnswerWidthText" runat="server" Text='<%# Entity.DefaultAnswerWidth %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, CssClass.Text %>" /></td>
        <td><stxInput:TextBox ID="CssClassText" runat="server" Text='<%# Entity.CssClass %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LayoutTemplateHeader.Text %>" /></td>
        <td><stxInput:TextArea ID="LayoutTemplateHeaderText" runat="server" Text='<%# Entity.LayoutTemplateHeader %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LayoutTemplate.Text %>" /></td>
        <td><stxInput:TextArea ID="LayoutTemplateText" runat="server" Text='<%# Entity.LayoutTemplate %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LayoutTemplateFooter.Text %>" /></td>
        <td><stxInput:TextArea ID="LayoutTemplateFooterText" runat="server" Text='<%# Entity.LayoutTemplateFooter %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LayoutTemplateOverrideHeader.Text %>" /></td>
        <td><stxInput:TextArea ID="LayoutTemplateOverrideHeaderText" runat="server" Text='<%# Entity.LayoutTemplateOverrideHeader %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LayoutTemplateOverrideFooter.Text %>" /></td>
        <td><stxInput:TextArea ID="LayoutTemplateOverrideFooterText" runat="server" Text='<%# Entity.LayoutTemplateOverrideFooter %>' /></td>
    </tr>
</table>
<stxEditor:Editor ID="LayoutEditor" runat="server" Content='<%# Entity.Layout %>' />
