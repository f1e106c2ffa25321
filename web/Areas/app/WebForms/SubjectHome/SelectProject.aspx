<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/SubjectDataEntry.Master" Inherits="SubjectHome_SelectProject" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, subjecthome.selectproject.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <lv:ProjectValueListView ID="ListView" runat="server">
        <LayoutTemplate>
            <ul><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></ul>
        </LayoutTemplate>
        <ItemTemplate>
            <li><stxButton:LinkButton runat="server" Text="<%# Server.HtmlEncode(Container.Item.ProjectName) %>" NavigateUrl="<%# PageLinks.SubjectHome.Index.UrlCreator(Container.Item.ProjectId).Create() %>" /></li>
        </ItemTemplate>
    </lv:ProjectValueListView>
</asp:Content>
