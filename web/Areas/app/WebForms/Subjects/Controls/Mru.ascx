<%@ Control Language="C#" Inherits="Subjects_Controls_Mru" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:MruListView ID="ListView" runat="server">
    <LayoutTemplate><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></LayoutTemplate>
    <ItemTemplate><div><%# Server.HtmlEncode((string)Eval("ReferenceId")) %></div></ItemTemplate>
</lv:MruListView>
