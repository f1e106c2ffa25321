<%@ Control Language="C#" Inherits="OutputIntervals_Controls_Attributes" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="stxVal" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IntervalName.Text %>" /></td>
        <td><stxInput:TextBox ID="IntervalName" runat="server" Text='<%# Entity.IntervalName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IsBaseline.Text %>" /></td>
        <td><asp:CheckBox ID="IsBaseline" runat="server" Checked='<%# Entity.IsBaseline %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UnitsFromBaseline.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="TimeUnitsFromBaseline" runat="server" Text='<%# Entity.TimeUnitsFromBaseline %>' />
            <stxVal:ResourceCompareValidator ID="TimeUnitsFromBaselineNotZero" runat="server" ControlToValidate="TimeUnitsFromBaseline" Operator="NotEqual" ValueToCompare="0" Type="Integer" />
            <stxVal:ResourceCompareValidator ID="TimeUnitsFromBaselineGreaterThanZero" runat="server" ControlToValidate="TimeUnitsFromBaseline" Operator="GreaterThan" ValueToCompare="0" Type="Integer" />
            <stxDrop:ResourceDrop ID="FromBaselineTimeUnit" runat="server" ResourceKey="IntervalTimeUnit" InitialSelectedValue='<%# Entity.FromBaselineTimeUnit %>' />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, BeforeTargetRange.Text %>" /></td>
        <td><stxInput:TextBox ID="MaxTimeUnitsBeforeInterval" runat="server" Text='<%# Entity.MaxTimeUnitsBeforeInterval %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AfterTargetRange.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="MaxTimeUnitsAfterInterval" runat="server" Text='<%# Entity.MaxTimeUnitsAfterInterval %>' />
            <stxDrop:ResourceDrop ID="BeforeAfterTimeUnit" runat="server" ResourceKey="IntervalTimeUnit" InitialSelectedValue='<%# Entity.MaxBeforeAfterTimeUnit %>' />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, SubjectDataEntryRange.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="SubjectDataEntryRangeText" runat="server" />
            <stxDrop:ResourceDrop ID="SubjectDataEntryRangeTimeUnit" runat="server" ResourceKey="IntervalTimeUnit" />
        </td>
    </tr>
</table>
