<%@ Control Language="C#" Inherits="CymeVik.Web.Services.Areas.client.Views.Footer" %>
<div class="footer">
    <stxButton:PageLinkButton ID="UsernameButton" runat="server" Visible="<%# IsAuthenticated && EnableMyAccount %>" />
</div>
