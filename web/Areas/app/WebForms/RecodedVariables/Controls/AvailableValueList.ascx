<%@ Control Language="C#" Inherits="RecodedVariables_Controls_AvailableValueList" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:VariablePickListElementRowListView ID="ListView" runat="server" DataKeyNames="VariablePickListElementId">
    <HeaderTemplate>
        <th></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Value.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayName.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Distribution.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxInput:CheckBox ID="Included" runat="server" ItemData='<%# Eval("VariablePickListElementId") %>' /></td>
            <td><%# Eval("VariablePickListElementValue") %></td>
            <td><%# Eval("DisplayName") %></td>
            <td><%# GetDistributionValue((double)Eval("VariablePickListElementValue")) %></td>
        </tr>
    </ItemTemplate>
</lv:VariablePickListElementRowListView>
