<%@ Control Language="C#" Inherits="Sites_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:SiteListViewOld ID="ListView" runat="server">
    <HeaderTemplate><th><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayName.Text %>" /></th></HeaderTemplate>
    <ItemTemplate><tr><td><%# Eval("SiteName") %></td></tr></ItemTemplate>
</lv:SiteListViewOld>
