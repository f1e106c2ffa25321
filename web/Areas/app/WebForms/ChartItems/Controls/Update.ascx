<%@ Control Language="C#" Inherits="ChartItems_Controls_Update" %>
<%@ Register TagPrefix="chartItems" TagName="Attributes" Src="~/Areas/app/WebForms/ChartItems/Controls/Attributes.ascx" %>
<chartItems:Attributes ID="Attributes" runat="server" OnGetData="GetEntity" />
