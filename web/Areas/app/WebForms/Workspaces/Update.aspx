<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Workspaces_Update" %>
<%@ Register TagPrefix="workspaces" TagName="Attributes" Src="~/Areas/app/WebForms/Workspaces/Controls/Attributes.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, workspaces.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton ID="SaveAndReturnButton" runat="server" OnNavigate="SaveAndReturnButton_Navigate" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <workspaces:Attributes ID="Workspace" runat="server" OnGetData="GetEntity" />
</asp:Content>
