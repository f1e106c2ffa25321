<%@ Control Language="C#" Inherits="Charts_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:ChartDefinitionListView ID="ListView" runat="server" DataKeyNames="EntityId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, DataView.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td>
                <stxButton:CopyButton runat="server" CommandName="CopyItem" />
                <stxButton:DeleteButton runat="server" CommandName="DeleteItem" />
            </td>
            <td><%# Eval("Name") %></td>
            <td><%# Eval("DataViewName") %></td>
        </tr>
    </ItemTemplate>
</lv:ChartDefinitionListView>
