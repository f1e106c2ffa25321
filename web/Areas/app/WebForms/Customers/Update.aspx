<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Customers_Update" %>
<%@ Register TagPrefix="customers" TagName="Attributes" Src="~/Areas/app/WebForms/Customers/Controls/Attributes.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, customers.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton runat="server" />
    <stxToolbar:SaveAndContinueButton runat="server" />
    <stxToolbar:CancelButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <customers:Attributes ID="Attributes" runat="server" OnGetData="GetEntity" />
</asp:Content>
