<%@ Control Language="C#" Inherits="Sites_Controls_Selector" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:SiteListViewOld ID="ListView" runat="server" DataKeyNames="SiteId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Site.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><asp:CheckBox ID="IsSelected" runat="server" AutoPostBack="true" Checked='<%# Eval("IsAssigned") %>' OnCheckedChanged="IsSelected_OnCheckedChanged" /></td>
            <td><%# Eval("SiteName") %></td>
        </tr>
    </ItemTemplate>
</lv:SiteListViewOld>
