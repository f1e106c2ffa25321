<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Home_About" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, home.about.Text %>" /></asp:Content>
