<%@ Control Language="C#" Inherits="DataViewItem_Controls_Update" %>
<%@ Register TagPrefix="dataViewItem" TagName="Attributes" Src="~/Areas/app/WebForms/DataViewItem/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="dataViewItem" TagName="GroupByList" Src="~/Areas/app/WebForms/DataViewItem/Controls/GroupByList.ascx" %>
<%@ Register TagPrefix="dataViewItem" TagName="Filter" Src="~/Areas/app/WebForms/DataViewItem/Controls/Filter.ascx" %>
<dataViewItem:Attributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" />
<dataViewItem:GroupByList ID="GroupByList" runat="server" OnGetData="GroupByList_GetData" />
<dataViewItem:Filter ID="Filter" runat="server" OnGetData="Filter_GetData" />
