<%@ Control Language="C#" Inherits="DataViews_Controls_Design" %>
<%@ Register TagPrefix="dataViews" TagName="ComponentSelector" Src="~/Areas/app/WebForms/DataViews/Controls/ComponentSelector.ascx" %>
<%@ Register TagPrefix="dataViews" TagName="DesignTable" Src="~/Areas/app/WebForms/DataViews/Controls/DesignTable.ascx" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<dataViews:ComponentSelector ID="ComponentSelector" runat="server" OnGetData="ComponentSelector_GetData" OnChanged="ComponentSelector_Changed" />
<dataViews:DesignTable ID="DesignTable" runat="server" OnGetData="DesignTable_GetData" OnItemCommand="DesignTable_ItemCommand" />
