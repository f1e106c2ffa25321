<%@ Control Language="C#" Inherits="Intervals_Controls_VariableGroupSelector" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<lv:VariableGroupListView ID="ListView" runat="server" DataKeyNames="VariableGroupId">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Include.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, VariableGroupName.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Category.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, AllowSubjectsToEnterData.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, RewardPoints.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayOrderListHeader.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><asp:CheckBox runat="server" Checked='<%# Eval("IsUsed") %>' Enabled='<%# CanUnselect((CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow)Container.DataItem) %>' OnCheckedChanged="IncludeVariableGroup_OnCheckedChanged" /></td>
            <td><%# Eval("VariableGroupName") %></td>
            <td><%# GetCategoryName((int)Eval("CategoryId")) %></td>
            <td><asp:CheckBox runat="server" Checked='<%# Eval("AllowSubjectsToEnterData") %>' OnCheckedChanged="AllowSubjectsToEnter_OnCheckedChanged" /></td>
            <td><stxInput:TextBox ID="RewardPoints" runat="server" Text='<%# GetRewardPointsValue((CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow)Container.DataItem) %>' OnTextChanged="RewardPoints_OnTextChanged" /></td>
            <td><stxInput:TextBox ID="DisplayOrder" runat="server" Text='<%# GetIntervalDisplayOrder((CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow)Container.DataItem) %>' OnTextChanged="DisplayOrder_OnTextChanged" /></td>
        </tr>
    </ItemTemplate>
</lv:VariableGroupListView>
