<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="DataSets_Default" %>
<%@ Register TagPrefix="dataSets" TagName="List" Src="~/Areas/app/WebForms/DataSets/Controls/List.ascx" %>
<%@ Register TagPrefix="filters" TagName="List" Src="~/Areas/app/WebForms/Filters/Controls/List.ascx" %>
<%@ Register TagPrefix="medicationGroups" TagName="List" Src="~/Areas/app/WebForms/MedicationGroups/Controls/List.ascx" %>
<%@ Register TagPrefix="outputIntervalGroups" TagName="List" Src="~/Areas/app/WebForms/OutputIntervalGroups/Controls/List.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, datasets.default.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarProjectDrop ID="ProjectDrop" runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="DataSetsButton" runat="server" ControlID="DataSetList" ResourceKey="DataSetList" />
        <stxButton:ActivationButton ID="FiltersButton" runat="server" ControlID="FilterList" ResourceKey="FilterList" />
        <stxButton:ActivationButton ID="MedicationGroupButton" runat="server" ControlID="MedicationGroupList" ResourceKey="MedicationGroupList" />
        <stxButton:ActivationButton ID="OutputIntervalGroupsButton" runat="server" ControlID="OutputIntervalGroupList" ResourceKey="OutputIntervalGroupList" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <dataSets:List ID="DataSetList" runat="server" OnGetData="DataSets_GetData" OnCopy="DataSet_CopyItem" OnDelete="DataSet_DeleteItem" />
            <filters:List ID="FilterList" runat="server" OnGetData="Filters_GetData" OnCopy="Filter_CopyItem" OnDelete="Filter_DeleteItem" />
            <medicationGroups:List ID="MedicationGroupList" runat="server" OnGetData="MedicationGroups_GetData" OnCopy="MedicationGroup_CopyItem" OnDelete="MedicationGroup_DeleteItem" />
            <outputIntervalGroups:List ID="OutputIntervalGroupList" runat="server" OnGetData="OutputIntervalGroups_GetData" OnCopy="OutputIntervalGroup_CopyItem" OnDelete="OutputIntervalGroup_DeleteItem" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
