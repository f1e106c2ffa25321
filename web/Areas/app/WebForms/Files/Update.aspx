<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Files_Update" %>
<%@ Register TagPrefix="files" TagName="Attributes" Src="~/Areas/app/WebForms/Files/Controls/Attributes.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, files.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <files:Attributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" />
</asp:Content>
