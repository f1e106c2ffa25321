<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Users_List" %>
<%@ Register TagPrefix="users" TagName="List" Src="~/Areas/app/WebForms/Users/Controls/List.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, users.list.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:BackButton ID="BackButton1" runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:PageDescriptionPanel ID="PageDescriptionPanel1" runat="server" />
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <users:List ID="CustomerList" runat="server" OnGetData="UserList_GetData" OnDelete="UserList_Delete" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
