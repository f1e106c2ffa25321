<%@ Control Language="C#" Inherits="DataViews_Controls_List" %>
<%@ Register TagPrefix="lvs" Namespace="CymeVik.Web.UI.Controls.ListViews" Assembly="CymeVik.Web.UI" %>
<lvs:DataViewDefinitionListView ID="ListView" runat="server" DataKeyNames="EntityId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, DataSet.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td>
                <stxButton:CopyButton ID="CopyButton" runat="server" CommandName="CopyItem" />
                <stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" />
            </td>
            <td><%# Eval("Name") %></td>
            <td><%# Eval("DataSetName") %></td>
        </tr>
    </ItemTemplate>
</lvs:DataViewDefinitionListView>
