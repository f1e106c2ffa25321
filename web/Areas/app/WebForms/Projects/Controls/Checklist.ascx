<%@ Control Language="C#" Inherits="Projects_Controls_Checklist" %>
<h2><asp:Literal runat="server" Text="<%$ Resources:Entities, ProjectChecklist.Text %>" /></h2>
<asp:ListView ID="ListView" runat="server">
    <LayoutTemplate><ul><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></ul></LayoutTemplate>
    <ItemTemplate><li><%# Container.DataItem %></li></ItemTemplate>
</asp:ListView>
