<%@ Control Language="C#" Inherits="CymeVik.Web.Services.Areas.client.Views.Shared.RazorHeader" %>
<%@ Register TagPrefix="client" TagName="Header" Src="~/Areas/client/Views/Shared/Header.ascx" %>
<client:Header ID="Header" runat="server" />
