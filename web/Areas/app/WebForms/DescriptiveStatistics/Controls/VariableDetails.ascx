<%@ Control Language="C#" Inherits="DescriptiveStatistics_Controls_VariableDetails" %>
<%@ Register TagPrefix="stxCtl" Namespace="CymeVik.Web.UI.App_Code.Controls" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="descriptiveStatistics" TagName="DataFilter" Src="~/Areas/app/WebForms/DescriptiveStatistics/Controls/DataFilter.ascx" %>
<stxCtl:HistogramChart ID="HistogramChart" runat="server" Histogram='<%# Entity.Histogram %>' />
<descriptiveStatistics:DataFilter ID="DataFilter" runat="server" Statistics='<%# Entity %>' OnFilter="DataFilter_Filter" />
