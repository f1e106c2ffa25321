<%@ Control Language="C#" Inherits="Medications_Controls_Selector" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:MedicationListView ID="ListView" runat="server" DataKeyNames="MedicationId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, TradeName.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, GenericName.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><asp:CheckBox ID="IsSelected" runat="server" Checked='<%# Container.Item.IsSelected %>' Enabled='<%# Container.Item.IsNull("HasData") || !Container.Item.HasData %>' /></td>
            <td><%# Container.Item.TradeName %></td>
            <td><%# Container.Item.GenericName %></td>
        </tr>
    </ItemTemplate>
</lv:MedicationListView>
