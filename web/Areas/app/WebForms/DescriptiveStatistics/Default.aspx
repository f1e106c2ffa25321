<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="DescriptiveStatistics_Default" %>
<%@ Register TagPrefix="descriptiveStatistics" TagName="VariableSelector" Src="~/Areas/app/WebForms/DescriptiveStatistics/Controls/VariableSelector.ascx" %>
<%@ Register TagPrefix="descriptiveStatistics" TagName="List" Src="~/Areas/app/WebForms/DescriptiveStatistics/Controls/List.ascx" %>
<%@ Register TagPrefix="descriptiveStatistics" TagName="VariableDetails" Src="~/Areas/app/WebForms/DescriptiveStatistics/Controls/VariableDetails.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, descriptivestatistics.default.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarImageButton ID="RunStatsButton" runat="server" ResourceKey="RunStatistics" OnClick="UpdateStatisticsButton_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <descriptiveStatistics:VariableSelector ID="VariableSelector" runat="server" OnGetData="VariableSelector_GetData" />
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <descriptiveStatistics:List ID="List" runat="server" OnGetData="List_GetData" OnVariableClicked="List_VariableClicked" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
    <asp:UpdatePanel ID="VariableDetailsUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <descriptiveStatistics:VariableDetails ID="VariableDetails" runat="server" OnGetData="VariableDetails_GetData" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
