<%@ Control Language="C#" Inherits="Projects_Controls_SiteList" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:SiteListViewOld ID="ListView" runat="server" DataKeyNames="SiteId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Site.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, MaxEnrollment.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxInput:CheckBox ID="IsSelected" runat="server" AutoPostBack="true" Checked='<%# Container.Item.IsAssigned %>' Enabled='<%# !ReadOnly && CanUnselectSite(Container.Item) %>' OnCheckedChanged="IsSelected_OnCheckedChanged" /></td>
            <td><%# Container.Item.SiteName %></td>
            <td><stxInput:TextBox ID="MaxEnrollment" runat="server" AutoPostBack="true" Enabled='<%# !ReadOnly %>' ItemData='<%# Container.Item.SiteId %>' Text='<%# Container.Item.IsMaxEnrollmentNull() ? "" : Container.Item.MaxEnrollment.ToString() %>' OnTextChanged="MaxEnrollment_TextChanged" /></td>
        </tr>
    </ItemTemplate>
</lv:SiteListViewOld>
