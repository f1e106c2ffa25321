<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Subjects_Update" %>
<%@ Register TagPrefix="dep" Namespace="CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="subjects" TagName="Attributes" Src="~/Areas/app/WebForms/Subjects/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="variableGroups" TagName="TableOfContents" Src="~/Areas/app/WebForms/VariableGroups/Controls/TableOfContents.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, subjects.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarImageButton ID="SaveAndReturnButton" runat="server" ResourceKey="SaveAndReturn" Visible="<%# IsUpdateable %>" OnClick="SaveAndReturn_Click" />
    <stxToolbar:ToolbarImageButton ID="SaveAndContinueButton" runat="server" ResourceKey="SaveAndContinue" Visible="<%# IsUpdateable %>" OnClick="SaveAndContinue_Click" />
    <stxToolbar:ToolbarImageButton runat="server" ResourceKey="Cancel" CausesValidation="false" OnClick="Cancel_Click" />
    <stxToolbar:RefreshButton ID="MyRefreshButton" runat="server" OnClick="RefreshButton_Click" />
    <stxToolbar:ToolbarImageButton ID="RecalculateVariableGroupStatusesButton" runat="server" ResourceKey="RecalculateCompletionStatus" OnClick="RecalculateVariableGroupStatusesButton_Click" />
    <stxToolbar:ToolbarImageButton ID="UpgradeButton" runat="server" ResourceKey="UpgradeVariableGroups" Visible="<%# Entity.Enrollment.ProjectSubject.CanUpgrade %>" OnClick="UpgradeButton_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:LinkButton ID="PersistButton" runat="server" OnClick="PersistButton_Click" />
    <variableGroups:TableOfContents ID="TableOfContents" runat="server" OnGetData="TableOfContents_GetData" OnNewPage="TableOfContents_NewPage" />
    <subjects:Attributes ID="Attributes" runat="server" OnGetData="GetEntity" />
    <dep:DataEntryPanel ID="DataEntryPanel" runat="server" DisplayContext-ItemProvider="<%# ItemProvider %>" DisplayContext-Project="<%# ProjectValue %>" DisplayContext-CustomerId="<%# CustomerId %>" />
</asp:Content>
