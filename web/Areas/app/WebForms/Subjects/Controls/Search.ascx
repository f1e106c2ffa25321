<%@ Control Language="C#" Inherits="Subjects_Controls_Search" %>
<%@ Register TagPrefix="subjects" TagName="Filter" Src="~/Areas/app/WebForms/Subjects/Controls/Filter.ascx" %>
<%@ Register TagPrefix="subjects" TagName="List" Src="~/Areas/app/WebForms/Subjects/Controls/List.ascx" %>
<subjects:Filter ID="Filter" runat="server" OnGetData="Filter_GetData" OnSearch="Filter_Search" />
<subjects:List ID="List" runat="server" OnGetData="List_GetData" OnGetFilter="List_GetFilter" OnClearResults="List_ClearResults" />
