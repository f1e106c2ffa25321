<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Errors_DefaultErrorPage" %>
<%@ Reference Control="~/Areas/app/WebForms/Errors/Controls/DefaultHandler.ascx" %>
<%@ Reference Control="~/Areas/app/WebForms/Errors/Controls/NoSmtpServer.ascx" %>
<%@ Reference Control="~/Areas/app/WebForms/Errors/Controls/CouldNotSendEmail.ascx" %>
<%@ Reference Control="~/Areas/app/WebForms/Errors/Controls/ConfigurationExternalUrlMissing.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, errors.defaulterrorpage.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:PlaceHolder ID="HandlerPlaceHolder" runat="server" />
</asp:Content>
