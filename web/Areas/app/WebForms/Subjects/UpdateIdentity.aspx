<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Subjects_UpdateIdentity" %>
<%@ Register TagPrefix="subjects" TagName="IdentifyingAttributes" Src="~/Areas/app/WebForms/Subjects/Controls/IdentifyingAttributes.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, subjects.UpdateIdentity.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton runat="server" OnNavigate="SaveAndReturnButton_Navigate" />
    <stxToolbar:CancelButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxInput:ValidationSummary runat="server" />
    <subjects:IdentifyingAttributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" />
</asp:Content>
