<%@ Control Language="C#" Inherits="Sites_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="App_Code" Assembly="CymeVik.Web" %>
<lv:SiteListView ID="ListView" runat="server">
    <HeaderTemplate><th><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayName.Text %>" /></th></HeaderTemplate>
    <ItemTemplate><tr><td><%# Eval("SiteName") %></td></tr></ItemTemplate>
</lv:SiteListView>
