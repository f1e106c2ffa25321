<%@ Control Language="C#" Inherits="CymeVik.Web.App.Variables.Controls.Update" %>
<%@ Register TagPrefix="variables" TagName="Attributes" Src="~/Areas/app/WebForms/Variables/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="variables" TagName="PickLists" Src="~/Areas/app/WebForms/Variables/Controls/PickLists.ascx" %>
<%@ Register TagPrefix="variables" TagName="MissingValues" Src="~/Areas/app/WebForms/Variables/Controls/MissingValues.ascx" %>
<%@ Register TagPrefix="variables" TagName="Layout" Src="~/Areas/app/WebForms/Variables/Controls/Layout.ascx" %>
<variables:Attributes ID="Attributes" runat="server" OnGetData="GetEntity" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, SubjectHelp.Text %>" /></td>
        <td><stxInput:TextBox ID="SubjectHelp" runat="server" Text='<%# Entity.Help %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, SubjectInstructions.Text %>" /></td>
        <td><stxInput:TextBox ID="SubjectInstructions" runat="server" Text='<%# Entity.Instructions %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, SubjectHint.Text %>" /></td>
        <td><stxInput:TextBox ID="SubjectHint" runat="server" Text='<%# Entity.Hint %>' /></td>
    </tr>
    <tr>
        <td></td>
        <td><stxInput:TextBox ID="InputMask" runat="server" Text='<%# Entity.InputMask %>' /></td>
    </tr>
    <tr>
        <td></td>
        <td><stxInput:TextBox ID="PlaceholderText" runat="server" Text='<%# Entity.PlaceholderText %>' /></td>
    </tr>
</table>
<stxInput:CheckBox ID="PageBreakBefore" runat="server" Checked='<%# Entity.PageBreakBefore %>' />
<stxInput:CheckBox ID="PageBreakAfter" runat="server" Checked='<%# Entity.PageBreakAfter %>' />
<stxInput:CheckBox ID="IncludeInMatrix" runat="server" Checked='<%# Entity.IncludeInMatrix %>' />
<stxInput:CheckBox ID="MatrixFormat" runat="server" Checked='<%# Entity.MatrixFormat %>' />
<stxInput:CheckBox ID="SubjectSearchParameterCheckBox" runat="server" Checked='<%# Entity.SubjectSearchParameter %>' />
<variables:PickLists ID="PickLists" runat="server" OnGetData="GetEntity" />
<variables:MissingValues ID="MissingValues" runat="server" OnGetData="GetEntity" />
<variables:Layout ID="Layout" runat="server" OnGetData="GetEntity" />
