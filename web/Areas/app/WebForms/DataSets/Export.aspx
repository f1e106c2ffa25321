<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="DataSets_Export" %>
<%@ Register TagPrefix="dataSets" TagName="ExportOptions" Src="~/Areas/app/WebForms/DataSets/Controls/ExportOptions.ascx" %>
<%@ Register TagPrefix="dataSets" TagName="ExportPreview" Src="~/Areas/app/WebForms/DataSets/Controls/ExportPreview.ascx" %>
<%@ Register TagPrefix="dataSets" TagName="ExportDownload" Src="~/Areas/app/WebForms/DataSets/Controls/ExportDownload.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, datasets.export.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel runat="server">
        <stxButton:ActivationButton ID="OptionsButton" runat="server" ControlID="Options" ResourceKey="DataSetExportOptions" />
        <stxButton:ActivationButton ID="PreviewButton" runat="server" ControlID="Preview" ResourceKey="DataSetExportPreview" />
        <stxButton:ActivationButton ID="DownloadButton" runat="server" ControlID="Download" ResourceKey="DataSetExportDownload" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <dataSets:ExportOptions ID="Options" runat="server" OnGetData="Options_GetData" />
            <dataSets:ExportPreview ID="Preview" runat="server" />
            <dataSets:ExportDownload ID="Download" runat="server" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
