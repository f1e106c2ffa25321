<%@ Control Language="C#" Inherits="Variables_Controls_Layout" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LayoutTemplateType.Text %>" /></td>
        <td><stxDrop:ResourceDrop ID="LayoutTemplateDrop" runat="server" ResourceKey="VariableLayoutTemplate" InitialSelectedValue='<%# Entity.LayoutTemplateTypeId %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, NotNumbered.Text %>" /></td>
        <td><stxInput:CheckBox ID="NotNumberedCheckBox" runat="server" Checked='<%# Entity.NotNumbered %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayRequiredFieldIndicator.Text %>" /></td>
        <td><stxInput:CheckBox ID="DisplayRequiredFieldIndicatorCheckBox" runat="server" Checked='<%# Entity.DisplayRequiredFieldIndicator %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IndentLevel.Text %>" /></td>
        <td><stxInput:TextBox ID="IndentLevelText" runat="server" Text='<%# Entity.IndentLevel %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LeftColumnWidth.Text %>" /></td>
        <td><stxInput:TextBox ID="LeftColumnWidthText" runat="server" Text='<%# Entity.LeftColumnWidth %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, RightColumnWidth.Text %>" /></td>
        <td><stxInput:TextBox ID="RightColumnWidthText" runat="server" Text='<%# Entity.RightColumnWidth %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, PromptWidth.Text %>" /></td>
        <td><stxInput:TextBox ID="PromptWidthText" runat="server" Text='<%# Entity.PromptWidth %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AnswerWidth.Text %>" /></td>
        <td><stxInput:TextBox ID="AnswerWidthText" runat="server" Text='<%# Entity.AnswerWidth %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, CssClass.Text %>" /></td>
        <td><stxInput:TextBox ID="CssClassText" runat="server" Text='<%# Entity.CssClass %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LayoutTemplate.Text %>" /></td>
        <td><stxInput:TextArea ID="LayoutTemplateText" runat="server" Text='<%# Entity.LayoutTemplate %>' /></td>
    </tr>
</table>
