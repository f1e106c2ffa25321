<%@ Control Language="C#" Inherits="MedicationGroups_Controls_MedicationList" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<div>
    <stxButton:NewButton runat="server" EntityResourceKey="Medication" UrlCreator='<%# PageLinks.MedicationGroups.SelectMedicationDialog.UrlCreator() %>' />
    <stxToolbar:RefreshButton ID="RefreshButton" runat="server" OnClick="RefreshButton_Click" />
</div>
<lv:MedicationGroupMedicationListView ID="ListView" runat="server" DataKeyNames="MedicationId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, TradeName.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, GenericName.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Multiplier.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" /></td>
            <td><%# Container.Item.TradeName %></td>
            <td><%# Container.Item.GenericName %></td>
            <td><stxInput:TextBox ID="Multiplier" runat="server" AutoPostBack="true" ItemData='<%# Container.Item.MedicationId %>' Text='<%# Container.Item.Multiplier %>' OnTextChanged="Multiplier_TextChanged" /></td>
        </tr>
    </ItemTemplate>
</lv:MedicationGroupMedicationListView>
