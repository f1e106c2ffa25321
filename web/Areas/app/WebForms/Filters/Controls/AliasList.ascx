<%@ Control Language="C#" Inherits="Filters_Controls_AliasList" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:FilterAliasListView ID="ListView" runat="server" DataKeyNames="FilterVariableId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Alias.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Variable.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Interval.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" /></td>
            <td><%# Eval("DataSetVariableAlias") %></td>
            <td><%# Eval("DisplayName") %></td>
            <td><%# Eval("IntervalName") %></td>
        </tr>
    </ItemTemplate>
</lv:FilterAliasListView>
