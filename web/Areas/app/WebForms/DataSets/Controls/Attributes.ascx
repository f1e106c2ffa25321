<%@ Control Language="C#" Inherits="DataSets_Controls_Attributes" %>
<%@ Register TagPrefix="stxStd" Namespace="CymeVik.Web.UI.Controls.Standard" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><stxInput:TextBox ID="NameText" runat="server" Text='<%# Entity.DataSetName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Workspace.Text %>" /></td>
        <td><%# WorkspaceName %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, OutputIntervalGroup.Text %>" /></td>
        <td><asp:DropDownList ID="OutputIntervalGroupDrop" runat="server" AutoPostBack="true" DataSource='<%# OutputIntervalGroups %>' DataValueField="OutputIntervalGroupId" DataTextField="IntervalGroupName" SelectedValue='<%# Entity.OutputIntervalGroupId ?? -1 %>' OnSelectedIndexChanged="OutputIntervalGroupDrop_SelectedIndexChanged" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Filter.Text %>" /></td>
        <td><asp:DropDownList ID="FilterDrop" runat="server" DataSource='<%# Filters %>' DataValueField="FilterId" DataTextField="FilterName" SelectedValue='<%# FilterSelectedValue %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IncludeOnlyEnrolledSubjects.Text %>" /></td>
        <td><asp:CheckBox ID="IncludeOnlyEnrolledSubjectsCheckBox" runat="server" Checked='<%# Entity.IncludeOnlyEnrolledSubjects %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, CollapseIntervals.Text %>" /></td>
        <td><stxInput:CheckBox ID="CollapseCheckBox" runat="server" Checked='<%# Entity.CollapseIntervals %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UseCode.Text %>" /></td>
        <td><stxInput:CheckBox ID="UseCodeCheckBox" runat="server" Checked='<%# Entity.UseCodeForColumnName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ShowCategoricalVariableValue.Text %>" /></td>
        <td><stxInput:CheckBox ID="ShowCategoricalVariableValueCheckBox" runat="server" Checked='<%# Entity.ShowCategoricalVariableValue %>' /></td>
    </tr>
    <tr>
        <td><stxStd:Label ID="Label2" runat="server" ResourceKey="ValidatedDataOnly" /></td>
        <td><stxInput:CheckBox ID="ValidatedDataOnlyCheckBox" runat="server" Checked='<%# Entity.ValidatedDataOnly %>' /></td>
    </tr>
    <tr>
        <td><stxStd:Label ID="Label1" runat="server" ResourceKey="IncludeSubjectsWithNoEncounters" /></td>
        <td><stxInput:CheckBox ID="IncludeSubjectsWithNoEncountersCheckBox" runat="server" Checked='<%# Entity.IncludeSubjectsWithNoEncounters %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EncountersToInclude.Text %>" /></td>
        <td><stxInput:RadioButtonList ID="EncountersToIncludeList" runat="server" ListResourceKey="EncountersToInclude" InitialSelectedValue='<%# Entity.OnlyIncludeEncountersThatOccurred ? "1" : "0" %>' /></td>
    </tr>
</table>
