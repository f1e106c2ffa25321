<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/PopupPage.Master" Inherits="Users_SelectWorkspaceUserDialog" %>
<%@ Register TagPrefix="users" TagName="Finder" Src="~/Areas/app/WebForms/Users/Controls/Finder.ascx" %>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <users:Finder ID="Finder" runat="server" OnGetData="Finder_GetData" OnItemAdded="Finder_ItemAdded" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
