<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Errors_Http404ErrorPage" %>
<asp:Content ContentPlaceHolderID="MC" runat="server" />
