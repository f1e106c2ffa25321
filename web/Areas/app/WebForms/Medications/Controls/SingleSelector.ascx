<%@ Control Language="C#" Inherits="Medications_Controls_SingleSelector" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<div>
    <stxInput:TextBox ID="SearchText" runat="server" />
    <stxButton:Button runat="server" ResourceKey="Search" OnClick="SubmitButton_Click" />
</div>
<lv:MedicationListView ID="ListView" runat="server" DataKeyNames="MedicationId" OnItemCommand="MedicationListView_ItemCommand">
    <HeaderTemplate><th><asp:Literal runat="server" Text="<%$ Resources:Labels, TradeName.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, GenericName.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><asp:LinkButton runat="server" CommandName="SelectItem" Text='<%# Container.Item.TradeName %>' /></td>
            <td><%# Container.Item.GenericName %></td>
        </tr>
    </ItemTemplate>
</lv:MedicationListView>
