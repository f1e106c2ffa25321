<%@ Control Language="C#" Inherits="Tasks_Controls_Search" %>
<%@ Register TagPrefix="tasks" TagName="Filter" Src="~/Areas/app/WebForms/Tasks/Controls/Filter.ascx" %>
<%@ Register TagPrefix="tasks" TagName="List" Src="~/Areas/app/WebForms/Tasks/Controls/List.ascx" %>
<tasks:Filter ID="Filter" runat="server" OnGetData="Filter_GetData" OnFilterChanged="Filter_FilterChanged" />
<tasks:List ID="List" runat="server" OnGetData="List_GetData" OnDelete="List_DeleteItem" />
