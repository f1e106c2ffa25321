<%@ Control Language="C#" Inherits="DataSets_Controls_ExportOptions" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UseCode.Text %>" /></td>
        <td><stxInput:CheckBox ID="UseCodeCheckBox" runat="server" Checked='<%# Entity.UseCodeForColumnName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ShowCategoricalVariableValue.Text %>" /></td>
        <td><stxInput:CheckBox ID="ShowCategoricalVariableValueCheckBox" runat="server" Checked='<%# Entity.ShowCategoricalVariableValue %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, CollapseIntervals.Text %>" /></td>
        <td><stxInput:CheckBox ID="CollapseIntervalsCheckBox" runat="server" Checked='<%# Entity.CollapseIntervals %>' /></td>
    </tr>
</table>
