<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="DataViews_Update" %>
<%@ Register TagPrefix="dataViews" TagName="Attributes" Src="~/Areas/app/WebForms/DataViews/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="dataViews" TagName="Design" Src="~/Areas/app/WebForms/DataViews/Controls/Design.ascx" %>
<%@ Register TagPrefix="dataViews" TagName="Preview" Src="~/Areas/app/WebForms/DataViews/Controls/Preview.ascx" %>
<%@ Register TagPrefix="dataViews" TagName="GroupByAttributes" Src="~/Areas/app/WebForms/DataViews/Controls/GroupByAttributes.ascx" %>
<%@ Register TagPrefix="dataViewItem" TagName="Update" Src="~/Areas/app/WebForms/DataViewItem/Controls/Update.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, dataviews.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndContinueButton ID="SaveAndContinueButton" runat="server" />
    <stxToolbar:RefreshButton runat="server" OnClick="Refresh_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="AttributesButton" runat="server" ControlID="Attributes" ResourceKey="DataViewAttributes" />
        <stxButton:ActivationButton ID="DesignButton" runat="server" ControlID="Design" ResourceKey="DataViewDesign" />
        <stxButton:ActivationButton ID="PreviewButton" runat="server" ControlID="Preview" ResourceKey="DataViewPreview" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <dataViews:Attributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" OnDataSetChanged="Attributes_DataSetChanged" />
            <dataViews:Design ID="Design" runat="server" OnGetData="Design_GetData" OnItemCommand="Design_ItemCommand" />
            <dataViews:Preview ID="Preview" runat="server" OnGetData="Preview_GetData" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
    <asp:UpdatePanel ID="ColumnDialogPanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <dataViews:GroupByAttributes ID="GroupByAttributes" runat="server" OnGetData="GroupByAttributes_GetData" />
            <asp:LinkButton ID="UpdateColumnButton" runat="server" Text="<%$ Resources:Labels, Update.Text %>" OnClick="UpdateColumn_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="RowDialogPanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <dataViewItem:Update ID="DataViewItemUpdate" runat="server" OnGetData="DataViewItemUpdate_GetData" />
            <asp:LinkButton ID="UpdateRowButton" runat="server" Text="<%$ Resources:Labels, Update.Text %>" OnClick="UpdateRow_Click" />
            <asp:LinkButton ID="UpdateGroupByButton" runat="server" Text="<%$ Resources:Labels, GroupByUpdate.Text %>" OnClick="UpdateGroupBy_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:LinkButton ID="DialogCancelButton" runat="server" Text="<%$ Resources:Labels, Cancel.Text %>" OnClick="DialogCancelButton_Click" />
</asp:Content>
