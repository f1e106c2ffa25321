<%@ Control Language="C#" Inherits="CymeVik.Web.Services.Areas.client.Views.RazorFooter" %>
<%@ Register TagPrefix="client" TagName="Footer" Src="~/Areas/client/Views/Footer.ascx" %>
<client:Footer ID="Footer" runat="server" EnableMyAccount="<%# EnableMyAccount %>" />
