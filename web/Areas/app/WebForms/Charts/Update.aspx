<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Charts_Update" %>
<%@ Register TagPrefix="charts" TagName="Attributes" Src="~/Areas/app/WebForms/Charts/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="charts" TagName="Design" Src="~/Areas/app/WebForms/Charts/Controls/Design.ascx" %>
<%@ Register TagPrefix="charts" TagName="Preview" Src="~/Areas/app/WebForms/Charts/Controls/Preview.ascx" %>
<%@ Register TagPrefix="chartItems" TagName="List" Src="~/Areas/app/WebForms/ChartItems/Controls/List.ascx" %>
<%@ Register TagPrefix="chartItems" TagName="Update" Src="~/Areas/app/WebForms/ChartItems/Controls/Update.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, charts.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="AttributesButton" runat="server" ControlID="Attributes" ResourceKey="ChartAttributes" />
        <stxButton:ActivationButton ID="DesignButton" runat="server" ControlID="Design" ResourceKey="ChartDefinitionDesign" />
        <stxButton:ActivationButton ID="ItemListButton" runat="server" ControlID="ItemList" ResourceKey="ChartItemList" />
        <stxButton:ActivationButton ID="PreviewButton" runat="server" ControlID="Preview" ResourceKey="Chart" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <charts:Attributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" />
            <charts:Design ID="Design" runat="server" OnGetData="Design_GetData" />
            <chartItems:List ID="ItemList" runat="server" OnGetData="ItemList_GetData" OnNewItem="ItemList_NewItem" OnEdit="ItemList_Edit" OnDelete="ItemList_Delete" />
            <charts:Preview ID="Preview" runat="server" OnGetData="Preview_GetData" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
    <asp:UpdatePanel ID="ChartItemUpdateUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <chartItems:Update ID="ChartItemUpdate" runat="server" OnGetData="ChartItemUpdate_GetData" />
            <asp:Button ID="UpdateChartItemDefinitionButton" runat="server" Text="<%$ Resources:Labels, Update.Text %>" OnClick="UpdateChartItemDefinitionButton_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
