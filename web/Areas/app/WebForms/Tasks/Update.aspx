<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Tasks_Update" %>
<%@ Register TagPrefix="tasks" TagName="Attributes" Src="~/Areas/app/WebForms/Tasks/Controls/Attributes.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, tasks.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton runat="server" />
    <stxToolbar:SaveAndContinueButton runat="server" />
    <stxToolbar:CancelButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:ValidationSummary runat="server" />
    <tasks:Attributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" />
</asp:Content>
