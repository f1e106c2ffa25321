<%@ Control Language="C#" Inherits="MedicationClasses_Controls_List" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<div>
    <stxButton:NewButton runat="server" EntityResourceKey="MedicationClass" UrlCreator='<%# PageLinks.MedicationClasses.New.UrlCreator() %>' Visible='<%# ShowLinkButton %>' />
    <stxInput:TextBox ID="SearchText" runat="server" />
    <stxButton:Button runat="server" ResourceKey="Search" OnClick="SubmitButton_Click" />
</div>
<lv:MedicationClassListView ID="ListView" runat="server" DataKeyNames="MedicationClassId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td>
                <stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" />
                <stxButton:DeleteButton ID="DeleteButton2" runat="server" Visible="false" />
            </td>
            <td><stxButton:EntityNameLinkButton runat="server" Name='<%# Container.Item.MedicationClassName %>' UrlCreator='<%# PageLinks.MedicationClasses.Update.UrlCreator(Container.Item.MedicationClassId) %>' /></td>
            <td><%# Container.Item.IsDescriptionNull() ? null : Container.Item.Description %></td>
        </tr>
    </ItemTemplate>
</lv:MedicationClassListView>
