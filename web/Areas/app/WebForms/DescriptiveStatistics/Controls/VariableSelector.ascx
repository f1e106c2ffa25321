<%@ Control Language="C#" Inherits="DescriptiveStatistics_Controls_VariableSelector" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:ExportColumnDefinitionListView ID="ListView" runat="server" DataKeyNames="DataSetOutputVariableId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, VariableName.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><asp:CheckBox ID="IsSelected" runat="server" Checked='<%# ShouldSelectVariable(Container.Item.DataSetOutputVariableId) %>' /></td>
            <td><%# Eval("DisplayName") %></td>
        </tr>
    </ItemTemplate>
</lv:ExportColumnDefinitionListView>
