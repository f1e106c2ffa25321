<%@ Control Language="C#" Inherits="Projects_Controls_EmailTemplateList" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:EmailTemplateListView ID="ListView" runat="server" DataKeyNames="EmailTemplateId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, EmailSubject.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" /></td>
            <td><%# Container.Item.Name %></td>
            <td><%# Container.Item.Subject %></td>
        </tr>
    </ItemTemplate>
</lv:EmailTemplateListView>
