<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Projects_SelectMedications" %>
<%@ Register TagPrefix="medications" TagName="Selector" Src="~/Areas/app/WebForms/Medications/Controls/Selector.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, projects.selectmedications.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton runat="server" />
    <stxToolbar:SaveAndContinueButton runat="server" />
    <stxToolbar:CancelButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <medications:Selector ID="Selector" runat="server" OnGetData="Selector_GetData" />
</asp:Content>
