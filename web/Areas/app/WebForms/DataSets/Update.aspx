<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="DataSets_Update" %>
<%@ Register TagPrefix="dataSets" TagName="Attributes" Src="~/Areas/app/WebForms/DataSets/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="dataSets" TagName="IntervalSelector" Src="~/Areas/app/WebForms/DataSets/Controls/IntervalSelector.ascx" %>
<%@ Register TagPrefix="dataSets" TagName="VariableList" Src="~/Areas/app/WebForms/DataSets/Controls/VariableList.ascx" %>
<%@ Register TagPrefix="variables" TagName="Finder" Src="~/Areas/app/WebForms/Variables/Controls/Finder.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, datasets.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:RefreshButton ID="RefreshButton" runat="server" OnClick="RefreshButton_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel runat="server">
        <stxButton:ActivationButton ID="AttributesButton" runat="server" ControlID="Attributes" ResourceKey="DataSetAttributes" />
        <stxButton:ActivationButton ID="IntervalsButton" runat="server" ControlID="IntervalList" ResourceKey="DataSetIntervalList" />
        <stxButton:ActivationButton ID="VariableListButton" runat="server" ControlID="VariableList" ResourceKey="DataSetVariableList" />
        <stxButton:ActivationButton ID="VariableFinderButton" runat="server" ControlID="VariableFinder" ResourceKey="VariableFinder" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <dataSets:Attributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" />
            <dataSets:IntervalSelector ID="IntervalList" runat="server" OnGetData="IntervalList_GetData" />
            <dataSets:VariableList ID="VariableList" runat="server" OnGetData="VariableList_GetData" />
            <variables:Finder ID="VariableFinder" runat="server" OnGetData="VariableFinder_GetData" OnIsIncluded="VariableFinder_IsIncluded" OnItemAdded="VariableFinder_ItemAdded" OnItemRemoved="VariableFinder_ItemRemoved" OnRecodeVariable="VariableFinder_RecodeVariable" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
    <stxToolbar:RefreshButton ID="UpdateDataSet" runat="server" OnClick="UpdateDataSet_Click" />
</asp:Content>
