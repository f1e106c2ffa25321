<%@ Control Language="C#" Inherits="Intervals_Controls_Attributes" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="stxVal" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IntervalName.Text %>" /></td>
        <td><stxInput:TextBox ID="IntervalName" runat="server" Text='<%# Entity.IntervalName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IntervalType.Text %>" /></td>
        <td>
            <stxDrop:ResourceDrop ID="IntervalType" runat="server" ResourceKey="IntervalType" Visible='<%# !Project.UseCustomEntities %>' />
            <stxDrop:ResourceDrop ID="IntervalTypeWithCustomEntity" runat="server" ResourceKey="IntervalType" Visible='<%# Project.UseCustomEntities %>' />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayOrder.Text %>" /></td>
        <td><stxInput:TextBox ID="DisplayOrderText" runat="server" Text='<%# Entity.DisplayOrder %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Active.Text %>" /></td>
        <td><asp:CheckBox ID="IsActive" runat="server" Checked='<%# Entity.IsActive %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IsBaseline.Text %>" /></td>
        <td><asp:CheckBox ID="IsBaseline" runat="server" Checked='<%# Entity.IsBaseline %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IntervalUsageType.Text %>" /></td>
        <td><stxDrop:ResourceDrop ID="IntervalUsageType" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, TargetLength.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="Target" runat="server" Text='<%# Entity.Target %>' />
            <stxVal:ResourceCompareValidator ID="TargetGreaterThanZero" runat="server" ControlToValidate="Target" Operator="GreaterThan" ValueToCompare="0" Type="Integer" />
            <stxDrop:ResourceDrop ID="TargetTimeUnit" runat="server" ResourceKey="IntervalTimeUnit" InitialSelectedValue='<%# Entity.TargetTimeUnit.ToString() %>' />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, BeforeTargetRange.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="RangeBefore" runat="server" Text='<%# Entity.RangeBefore %>' />
            <stxVal:ResourceCompareValidator ID="RangeBeforeNotNegative" runat="server" ControlToValidate="RangeBefore" Operator="GreaterThanEqual" ValueToCompare="0" Type="Integer" />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AfterTargetRange.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="RangeAfter" runat="server" Text='<%# Entity.RangeAfter %>' />
            <stxVal:ResourceCompareValidator ID="RangeAfterNotNegative" runat="server" ControlToValidate="RangeAfter" Operator="GreaterThanEqual" ValueToCompare="0" Type="Integer" />
            <stxDrop:ResourceDrop ID="RangeTimeUnit" runat="server" ResourceKey="IntervalTimeUnit" InitialSelectedValue='<%# Entity.RangeTimeUnit.ToString() %>' />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Closable.Text %>" /></td>
        <td><asp:CheckBox ID="Closable" runat="server" Checked='<%# Entity.Closable %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, TrackHistory.Text %>" /></td>
        <td><asp:CheckBox ID="TrackHistoryCheckBox" runat="server" Checked='<%# Entity.HistoryTrackingType != CymeVik.Common.Core.Enums.HistoryTrackingType.None %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Background.Text %>" /></td>
        <td><stxInput:TextBox ID="Background" runat="server" Text='<%# Entity.Background %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Foreground.Text %>" /></td>
        <td><stxInput:TextBox ID="Foreground" runat="server" Text='<%# Entity.Foreground %>' /></td>
    </tr>
</table>
