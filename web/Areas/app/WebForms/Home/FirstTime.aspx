<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Home_FirstTime" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, home.firsttime.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:CheckBox ID="HideScreen" runat="server" AutoPostBack="true" OnCheckedChanged="HideScreen_CheckedChanged" />
</asp:Content>
