<%@ Control Language="C#" Inherits="Intervals_Controls_IntervalVariableSettings" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<div class="toolbar">
    <stxButton:NewButton ID="NewVariableSettingButton" runat="server" OnClick="NewVariableSettingButton_Click" />
</div>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<lv:IntervalVariableAttributesListView ID="AttributesListView" runat="server" DataKeyNames="IntervalVariableSettingId">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayOrderListHeader.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Heading.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Variable.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayInListHeader.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayOnTimelineHeader.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, PrimaryKeyHeader.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, OpenDateHeader.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, CloseDateHeader.Text %>" /></th>
        <th></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxInput:TextBox ID="DisplayOrder" runat="server" Text='<%# Eval("DisplayOrder") %>' OnTextChanged="DisplayOrder_TextChanged" /></td>
            <td><stxInput:TextBox ID="Heading" runat="server" Text='<%# Eval("Heading") %>' OnTextChanged="Heading_TextChanged" /></td>
            <td><asp:DropDownList ID="VariableId" runat="server" DataSource='<%# VariablesForNew((int)Eval("VariableIdMerged")) %>' DataTextField="Name" DataValueField="Value" SelectedValue='<%# Eval("VariableIdMerged") %>' OnSelectedIndexChanged="VariableId_OnSelectedIndexChanged" /></td>
            <td><stxInput:CheckBox ID="DisplayInListCheckBox" runat="server" Checked='<%# Eval("DisplayInList") %>' OnCheckedChanged="DisplayInListCheckBox_OnCheckedChanged" /></td>
            <td><stxInput:CheckBox ID="DisplayOnTimelineCheckBox" runat="server" Checked='<%# Eval("DisplayOnTimeline") %>' OnCheckedChanged="DisplayOnTimelineCheckBox_OnCheckedChanged" /></td>
            <td><stxInput:CheckBox ID="PrimaryKeyCheckBox" runat="server" Checked='<%# Eval("PrimaryKey") %>' OnCheckedChanged="PrimaryKeyCheckBox_OnCheckedChanged" /></td>
            <td><stxInput:CheckBox ID="OpenDateCheckBox" runat="server" Checked='<%# Eval("CustomEntityOpenDate") %>' Enabled='<%# EnableOpenAndCloseDate((int?)Eval("VariableId"), true) %>' OnCheckedChanged="OpenDateCheckBox_OnCheckedChanged" /></td>
            <td><stxInput:CheckBox ID="CloseDateCheckBox" runat="server" Checked='<%# Eval("CustomEntityCloseDate") %>' Enabled='<%# EnableOpenAndCloseDate((int?)Eval("VariableId"), false) %>' OnCheckedChanged="CloseDateCheckBox_OnCheckedChanged" /></td>
            <td><stxButton:DeleteButton runat="server" CommandName="DeleteItem" /></td>
        </tr>
    </ItemTemplate>
</lv:IntervalVariableAttributesListView>
