<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="WorkspaceReports_Update" %>
<%@ Register TagPrefix="workspaceReports" TagName="Attributes" Src="~/Areas/app/WebForms/WorkspaceReports/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="pdf" TagName="Options" Src="~/Areas/app/WebForms/PdfDocument/Controls/PdfOptions.ascx" %>
<%@ Register TagPrefix="pdf" TagName="Header" Src="~/Areas/app/WebForms/PdfDocument/Controls/PdfHeader.ascx" %>
<%@ Register TagPrefix="pdf" TagName="Footer" Src="~/Areas/app/WebForms/PdfDocument/Controls/PdfFooter.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, workspacereports.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarImageButton ID="PublishButton" runat="server" ResourceKey="Publish" OnClick="Publish_Click" />
    <stxToolbar:ToolbarImageButton ID="UnPublishButton" runat="server" ResourceKey="UnPublish" OnClick="UnPublish_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="AttributesButton" runat="server" ControlID="Attributes" ResourceKey="Attributes" />
        <stxButton:ActivationButton ID="OptionsButton" runat="server" ControlID="Options" ResourceKey="Options" />
        <stxButton:ActivationButton ID="HeaderButton" runat="server" ControlID="Header" />
        <stxButton:ActivationButton ID="FooterButton" runat="server" ControlID="Footer" ResourceKey="ReportFooter" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <workspaceReports:Attributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" />
            <pdf:Options ID="Options" runat="server" OnGetData="Options_GetData" />
            <pdf:Header ID="Header" runat="server" OnGetData="Header_GetData" />
            <pdf:Footer ID="Footer" runat="server" OnGetData="Footer_GetData" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
