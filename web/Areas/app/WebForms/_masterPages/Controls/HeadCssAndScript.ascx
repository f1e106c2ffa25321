<%@ Control Language="C#" Inherits="_masterPages_Controls_HeadCssAndScript" %>
<link id="Link1" runat="server" rel="stylesheet" type="text/css" href='<%# ResolveUrl("~/StxResource.axd?ResourceType=css") %>' />
<link id="SmallCss" runat="server" rel="stylesheet" type="text/css" />
<link id="MediumCss" runat="server" rel="stylesheet" type="text/css" />
<link id="LargeCss" runat="server" rel="stylesheet" type="text/css" />
