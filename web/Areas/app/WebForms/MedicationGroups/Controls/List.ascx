<%@ Control Language="C#" Inherits="MedicationGroups_Controls_List" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<div>
    <stxButton:NewButton runat="server" EntityResourceKey="MedicationGroup" UrlCreator='<%# PageLinks.MedicationGroups.New.UrlCreator() %>' Visible='<%# ShowLinkButton %>' />
    <stxInput:TextBox ID="SearchText" runat="server" />
    <stxButton:Button runat="server" ResourceKey="Search" OnClick="SubmitButton_Click" />
</div>
<lv:MedicationGroupListView ID="ListView" runat="server" DataKeyNames="MedicationGroupId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, DataExportName.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td>
                <stxButton:CopyButton ID="CopyButton" runat="server" CommandName="CopyItem" />
                <stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" />
            </td>
            <td><stxButton:EntityNameLinkButton runat="server" Name='<%# Container.Item.MedicationGroupName %>' UrlCreator='<%# PageLinks.MedicationGroups.Update.UrlCreator(Container.Item.MedicationGroupId) %>' /></td>
            <td><%# Container.Item.DataExportName %></td>
            <td><%# Container.Item.IsDescriptionNull() ? null : Container.Item.Description %></td>
        </tr>
    </ItemTemplate>
</lv:MedicationGroupListView>
