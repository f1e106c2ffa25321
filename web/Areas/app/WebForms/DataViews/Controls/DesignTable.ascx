<%@ Control Language="C#" Inherits="DataViews_Controls_DesignTable" %>
<%@ Import Namespace="CymeVik.Business.Workspaces.Aggregations.GroupBys" %>
<table><%# GetColumnHeaderRows() %></table>
<asp:ListView ID="ColumnsListView" runat="server" DataSource='<%# Entity.GroupBys.GetCollection(GroupByType.Column) %>' DataKeyNames="GroupByOutputVariableId" OnItemCommand="ColumnsListView_ItemCommand">
    <LayoutTemplate><table><tr><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></tr></table></LayoutTemplate>
    <ItemTemplate>
        <td>
            <asp:LinkButton runat="server" CommandName="EditColumn" Text='<%# Eval("DisplayName") %>' />
            <stxButton:IconButton runat="server" CommandName="MoveColumnLeft" ResourceKey="MoveLeft" />
            <stxButton:IconButton runat="server" CommandName="MoveColumnRight" ResourceKey="MoveRight" />
            <stxButton:DeleteButton runat="server" CommandName="DeleteColumn" />
        </td>
    </ItemTemplate>
</asp:ListView>
<asp:ListView ID="RowListView" runat="server" DataSource='<%# Rows %>' DataKeyNames="DataViewItemDefinitionId" OnItemCommand="RowListView_ItemCommand">
    <LayoutTemplate><table><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
    <ItemTemplate>
        <tr>
            <td><stxInput:TextBox ID="DisplayOrder" runat="server" Text='<%# Eval("DisplayOrder") %>' /></td>
            <td><asp:LinkButton runat="server" CommandName="EditRow" Text='<%# Eval("DisplayName") %>' /></td>
            <td><stxButton:DeleteButton runat="server" CommandName="DeleteRow" /></td>
        </tr>
    </ItemTemplate>
</asp:ListView>
