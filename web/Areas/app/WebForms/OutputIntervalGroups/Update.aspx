<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="OutputIntervalGroups_Update" %>
<%@ Register TagPrefix="outputIntervalGroups" TagName="Attributes" Src="~/Areas/app/WebForms/OutputIntervalGroups/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="outputIntervalGroups" TagName="IntervalSelector" Src="~/Areas/app/WebForms/OutputIntervalGroups/Controls/IntervalSelector.ascx" %>
<%@ Register TagPrefix="outputIntervals" TagName="List" Src="~/Areas/app/WebForms/OutputIntervals/Controls/List.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, outputintervalgroups.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="AttributesButton" runat="server" ResourceKey="OutputIntervalGroupAttributes" ControlID="Attributes" />
        <stxButton:ActivationButton ID="IntervalsButton" runat="server" ResourceKey="OutputIntervalList" ControlID="OutputIntervalList" />
        <stxButton:ActivationButton ID="IntervalSelectorButton" runat="server" ResourceKey="SelectIntervals" ControlID="IntervalSelector" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <outputIntervalGroups:Attributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" />
            <outputIntervals:List ID="OutputIntervalList" runat="server" OnGetData="OutputIntervalList_GetData" OnDelete="OutputIntervalList_DeleteItem" />
            <outputIntervalGroups:IntervalSelector ID="IntervalSelector" runat="server" OnGetData="IntervalSelector_GetData" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
