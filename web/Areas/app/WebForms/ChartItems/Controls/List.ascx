<%@ Control Language="C#" Inherits="ChartItems_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<stxButton:NewButton ID="NewButton" runat="server" Visible='<%# AllowNew %>' OnClick="NewButton_Click" />
<lv:ChartItemDefinitionListView ID="ListView" runat="server" DataKeyNames="DataViewItemDefinitionId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, SeriesType.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" /></td>
            <td><asp:LinkButton runat="server" CommandName="EditItem" Text='<%# GetDisplayName(Container.Item) %>' /></td>
            <td><%# Eval("ChartSeriesType") %></td>
        </tr>
    </ItemTemplate>
</lv:ChartItemDefinitionListView>
