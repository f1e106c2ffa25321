<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Encounters_Update" %>
<%@ Register TagPrefix="dep" Namespace="CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="variableGroups" TagName="TableOfContents" Src="~/Areas/app/WebForms/VariableGroups/Controls/TableOfContents.ascx" %>
<%@ Reference Control="~/Areas/app/WebForms/Encounters/Controls/Update.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, encounters.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarImageButton ID="SaveAndReturnButton" runat="server" ResourceKey="SaveAndReturn" Visible="<%# IsUpdateable %>" OnClick="SaveAndReturn_Click" />
    <stxToolbar:ToolbarImageButton ID="SaveAndContinueButton" runat="server" ResourceKey="SaveAndContinue" Visible="<%# IsUpdateable %>" OnClick="SaveAndContinue_Click" />
    <stxToolbar:ToolbarImageButton runat="server" ResourceKey="Cancel" CausesValidation="false" OnClick="Cancel_Click" />
    <stxToolbar:RefreshButton ID="MyRefreshButton" runat="server" OnClick="RefreshButton_Click" />
    <stxToolbar:ToolbarImageButton ID="RecalculateVariableGroupStatusesButton" runat="server" ResourceKey="RecalculateCompletionStatus" OnClick="RecalculateVariableGroupStatusesButton_Click" />
    <stxToolbar:ToolbarImageButton ID="UpgradeButton" runat="server" ResourceKey="UpgradeVariableGroups" Visible="<%# EncounterHolder.CanUpgrade %>" OnClick="UpgradeButton_Click" />
    <stxButton:IconButton ID="PdfExportButton" runat="server" ResourceKey="ExportEncounterToPdf" OnClick="PDF_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:LinkButton ID="PersistButton" runat="server" OnClick="PersistButton_Click" />
    <table>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EncounterDate.Text %>" /></td>
            <td>
                <asp:TextBox ID="EncounterDateText" runat="server" Text='<%# Entity.EncounterDate.ToShortDateString() %>' />
                <asp:RequiredFieldValidator ID="EncounterDateTextRequiredFieldValidator" runat="server" ControlToValidate="EncounterDateText" />
            </td>
        </tr>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DataEntryOverride.Text %>" /></td>
            <td>
                <asp:TextBox ID="LastSubjectEditOverrideDateText" runat="server" Text='<%# Entity.LastAllowableSubjectEditTime.HasValue ? Entity.LastAllowableSubjectEditTime.Value.ToShortDateString() : "" %>' />
                <stxInput:TimePicker ID="LastSubjectEditOverrideTimeText" runat="server" SelectedDate="<%# Entity.LastAllowableSubjectEditTime %>" />
            </td>
        </tr>
    </table>
    <table id="EncounterLastEditTime" runat="server">
        <tr>
            <td><%# EncounterLastEditDateText %></td>
            <td><%# EncounterLastEditTimeText %></td>
        </tr>
    </table>
    <variableGroups:TableOfContents ID="TableOfContents" runat="server" OnGetData="TableOfContents_GetData" OnNewPage="BaseTableOfContents_NewPage" />
    <dep:DataEntryPanel ID="DataEntryPanel" runat="server" DisplayContext-ItemProvider="<%# ItemProvider %>" DisplayContext-Project="<%# ProjectValue %>" DisplayContext-CustomerId="<%# CustomerId %>" DisplayContext-IntervalId="<%# Entity.IntervalId %>" />
</asp:Content>
