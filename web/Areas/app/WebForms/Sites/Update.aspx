<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Sites_Update" %>
<%@ Register TagPrefix="sites" TagName="Attributes" Src="~/Areas/app/WebForms/Sites/Controls/Attributes.ascx" %>
<%@ Reference Control="~/Areas/app/WebForms/Sites/Controls/Selector.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, sites.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton runat="server" />
    <stxToolbar:SaveAndContinueButton runat="server" />
    <stxToolbar:CancelButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
    <sites:Attributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" />
</asp:Content>
