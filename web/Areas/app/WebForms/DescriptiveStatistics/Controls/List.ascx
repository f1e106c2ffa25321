<%@ Control Language="C#" Inherits="DescriptiveStatistics_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:VariableDescriptiveStatisticsListView ID="ListView" runat="server" DataSource='<%# Entity %>' DataKeyNames="OutputVariableId,IntervalId">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, VariableName.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Interval.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Count.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Mean.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Median.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Minimum.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Maximum.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><asp:LinkButton runat="server" Text='<%# Eval("VariableName") %>' OnClick="VariableNameButton_Click" /></td>
            <td><%# Eval("IntervalName") %></td>
            <td><%# Eval("Count") %></td>
            <td><%# Eval("Mean") %></td>
            <td><%# Eval("Median") %></td>
            <td><%# Eval("Min") %></td>
            <td><%# Eval("Max") %></td>
        </tr>
    </ItemTemplate>
</lv:VariableDescriptiveStatisticsListView>
