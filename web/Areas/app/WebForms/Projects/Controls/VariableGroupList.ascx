<%@ Control Language="C#" Inherits="Projects_Controls_VariableGroupList" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<div>
    <stxButton:IconButton ID="AssignUniversalVariables" runat="server" ResourceKey="AssignUniversalVariables" UrlCreator='<%# PageLinks.Variables.SelectUniversals.UrlCreator() %>' />
    <stxButton:IconButton ID="QuickEditButton" runat="server" ResourceKey="VariableGroupQuickEdit" />
    <stxButton:LinkButton ID="SaveQuickEditButton" runat="server" ResourceType="Label" ResourceKey="Save" OnClick="SaveQuickEditButton_Click" />
</div>
<lv:IReferenceableVariableGroupListView ID="ListView" runat="server" DataKeyNames="VariableGroupId,VariableGroupIdentity">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, VariableGroupName.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Code.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Published.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td>
                <asp:PlaceHolder runat="server" Visible='<%# Container.Item.VariableGroupId == -1 %>'>
                    <stxButton:NewButton ID="NewVariableGroupButton" runat="server" EntityResourceKey="VariableGroup" UrlCreator='<%# PageLinks.VariableGroups.New.UrlCreator(Container.Item.Category) %>' />
                    <stxButton:IconButton ID="ImportProjectSubjectVariableGroupsButton" runat="server" ResourceKey="ImportVariableGroups" UrlCreator='<%# PageLinks.VariableGroups.Import.UrlCreator(Container.Item.Category, ProjectId) %>' />
                </asp:PlaceHolder>
                <asp:PlaceHolder runat="server" Visible='<%# Container.Item.VariableGroupId != -1 %>'>
                    <stxButton:ImageButton ID="ExportButton" runat="server" ResourceKey="Export" UrlCreator='<%# GetExportVariableGroupUrlCreator(Container.Item) %>' />
                    <stxButton:ImageButton ID="CopyButton" runat="server" ResourceKey="Copy" CommandName="CopyItem" />
                    <stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" />
                </asp:PlaceHolder>
            </td>
            <td>
                <asp:PlaceHolder runat="server" Visible='<%# Container.Item.VariableGroupId == -1 %>'><%# Container.Item.Category %></asp:PlaceHolder>
                <asp:PlaceHolder runat="server" Visible='<%# Container.Item.VariableGroupId != -1 %>'><stxButton:EntityNameLinkButton runat="server" Name='<%# Container.Item.VariableGroupName %>' UrlCreator='<%# PageLinks.VariableGroups.Update.UrlCreator(Container.Item.VariableGroupId) %>' /></asp:PlaceHolder>
            </td>
            <td><%# Container.Item.Code %></td>
            <td><%# Container.Item.VariableGroupId == -1 ? null : (object)Container.Item.IsPublished %></td>
        </tr>
    </ItemTemplate>
</lv:IReferenceableVariableGroupListView>
