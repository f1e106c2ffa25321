<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Queries_Update" %>
<%@ Register TagPrefix="queries" TagName="Summary" Src="~/Areas/app/WebForms/Queries/Controls/Summary.ascx" %>
<%@ Register TagPrefix="queries" TagName="Attributes" Src="~/Areas/app/WebForms/Queries/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="queries" TagName="HistoryList" Src="~/Areas/app/WebForms/Queries/Controls/HistoryList.ascx" %>
<%@ Reference Control="~/Areas/app/WebForms/Queries/Controls/List.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, queries.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:BackButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <queries:Summary ID="Summary" runat="server" OnGetData="Summary_GetData" />
    <queries:Attributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" />
    <queries:HistoryList ID="HistoryList" runat="server" OnGetData="HistoryList_GetData" />
</asp:Content>
