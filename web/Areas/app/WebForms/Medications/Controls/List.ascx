<%@ Control Language="C#" Inherits="Medications_Controls_List" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="stxStandard" Namespace="CymeVik.Web.UI.Controls.Standard" Assembly="CymeVik.Web.UI" %>
<div>
    <stxButton:NewButton runat="server" ResourceKey='<%# AddButtonResourceKey %>' EntityResourceKey="Medication" UrlCreator='<%# NewLinkUrlCreator ?? PageLinks.Medications.New.UrlCreator() %>' Visible='<%# ShowLinkButton %>' />
    <stxButton:IconButton ID="ShowImportButton" runat="server" ResourceType="ToolbarButton" ResourceKey="Import" UrlCreator='<%# PageLinks.Medications.Import.UrlCreator() %>' Visible='<%# AllowImport %>' />
    <stxToolbar:RefreshButton ID="RefreshButton" runat="server" OnClick="RefreshButton_Click" />
    <stxStandard:Label ID="Label1" runat="server" ResourceKey="Search" />
    <stxInput:TextBox ID="SearchText" runat="server" />
    <stxButton:Button runat="server" ResourceKey="Search" OnClick="SubmitButton_Click" />
</div>
<lv:MedicationListView ID="ListView" runat="server" DataKeyNames="MedicationId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, TradeName.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, GenericName.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, DataExportName.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td>
                <stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" ResourceKey='<%# DeleteButtonResourceKey %>' Visible='<%# Container.Item.IsNull("HasData") || !Container.Item.HasData %>' />
                <stxButton:DeleteButton ID="DeleteButton2" runat="server" Enabled="false" DisabledResourceKey='<%# CannotBeDeletedResourceKey %>' Visible='<%# !Container.Item.IsNull("HasData") && Container.Item.HasData %>' />
            </td>
            <td><stxButton:EntityNameLinkButton runat="server" Name='<%# Container.Item.TradeName %>' UrlCreator='<%# PageLinks.Medications.Update.UrlCreator(Container.Item.MedicationId) %>' /></td>
            <td><%# Container.Item.GenericName %></td>
            <td><%# Container.Item.DataExportName %></td>
        </tr>
    </ItemTemplate>
</lv:MedicationListView>
