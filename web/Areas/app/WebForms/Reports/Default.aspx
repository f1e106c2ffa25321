<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Reports_Default" %>
<%@ Register TagPrefix="reports" TagName="List" Src="~/Areas/app/WebForms/Reports/Controls/List.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, reports.default.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarProjectDrop ID="ProjectDrop" runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <reports:List ID="List" runat="server" OnGetData="List_GetData" />
</asp:Content>
