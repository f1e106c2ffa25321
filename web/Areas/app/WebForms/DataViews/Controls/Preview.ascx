<%@ Control Language="C#" Inherits="DataViews_Controls_Preview" %>
<asp:Panel ID="PreviewPanel" runat="server" />
