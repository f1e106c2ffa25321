<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="SubjectReports_Update" %>
<%@ Register TagPrefix="subjectReports" TagName="Attributes" Src="~/Areas/app/WebForms/SubjectReports/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="pdf" TagName="Options" Src="~/Areas/app/WebForms/PdfDocument/Controls/PdfOptions.ascx" %>
<%@ Register TagPrefix="pdf" TagName="Header" Src="~/Areas/app/WebForms/PdfDocument/Controls/PdfHeader.ascx" %>
<%@ Register TagPrefix="pdf" TagName="Footer" Src="~/Areas/app/WebForms/PdfDocument/Controls/PdfFooter.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, subjectreports.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton runat="server" />
    <stxToolbar:CancelButton runat="server" />
    <stxToolbar:RefreshButton ID="RefreshButton" runat="server" />
    <stxToolbar:ToolbarImageButton ID="ValidateButton" runat="server" ResourceKey="Validate" OnClick="Validate_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxInput:ValidationSummary runat="server" />
    <div id="ValidateSuccessful" runat="server" visible="false"><asp:Literal runat="server" Text="<%$ Resources:Labels, ValidationSuccessful.Text %>" /></div>
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="AttributesButton" runat="server" ResourceKey="SubjectReportAttributes" ControlID="Attributes" />
        <stxButton:ActivationButton ID="OptionsButton" runat="server" ResourceKey="SubjectReportOptions" ControlID="Options" />
        <stxButton:ActivationButton ID="HeaderButton" runat="server" ResourceKey="SubjectReportHeader" ControlID="Header" />
        <stxButton:ActivationButton ID="FooterButton" runat="server" ResourceKey="SubjectReportFooter" ControlID="Footer" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <subjectReports:Attributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" />
            <pdf:Options ID="Options" runat="server" OnGetData="Options_GetData" />
            <pdf:Header ID="Header" runat="server" OnGetData="Header_GetData" />
            <pdf:Footer ID="Footer" runat="server" OnGetData="Footer_GetData" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
