<%@ Control Language="C#" Inherits="CymeVik.Web.App.Projects.Controls.PortalList" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="stxStandard" Namespace="CymeVik.Web.UI.Controls.Standard" Assembly="CymeVik.Web.UI" %>
<div>
    <stxButton:NewButton ID="NewPortalButton" runat="server" />
    <stxButton:IconButton ID="ShowImportPortalButton" runat="server" ResourceKey="ImportProject" />
    <stxStandard:Label ID="Label1" runat="server" ResourceKey="Search" />
    <stxInput:TextBox ID="SearchText" runat="server" />
    <stxButton:Button ID="Button1" runat="server" ResourceKey="Search" OnClick="SubmitButton_Click" />
</div>
<lv:PortalListView ID="ListView" runat="server" DataKeyNames="PortalId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Code.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Site.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Fqdn.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td>
                <stxButton:ImageButton ID="ExportButton" runat="server" ResourceKey="Export" />
                <stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" />
            </td>
            <td><%# Container.Item.Name %></td>
            <td><%# Container.Item.Code %></td>
            <td><%# GetSiteName(Container.Item.SiteId) %></td>
            <td><%# Container.Item.Fqdn %></td>
        </tr>
    </ItemTemplate>
    <EmptyDataTemplate><stxButton:IconButton ID="ShowImportPortalButton2" runat="server" ResourceKey="ImportProject" /></EmptyDataTemplate>
</lv:PortalListView>
