<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="AdverseEvents_Update" %>
<%@ Register TagPrefix="adverseEvents" TagName="Attributes" Src="~/Areas/app/WebForms/AdverseEvents/Controls/Attributes.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, adverseevents.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton runat="server" />
    <stxToolbar:CancelButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxInput:ValidationSummary runat="server" />
    <adverseEvents:Attributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" />
</asp:Content>
