<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Filters_Update" %>
<%@ Register TagPrefix="filters" TagName="Attributes" Src="~/Areas/app/WebForms/Filters/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="variables" TagName="Finder" Src="~/Areas/app/WebForms/Variables/Controls/Finder.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, filters.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="AttributesButton" runat="server" ControlID="Attributes" ResourceKey="FilterAttributes" />
        <stxButton:ActivationButton ID="VariableFinderButton" runat="server" ControlID="VariableFinder" ResourceKey="VariableFinder" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <filters:Attributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" />
            <variables:Finder ID="VariableFinder" runat="server" OnGetData="VariableFinder_GetData" OnIsIncluded="VariableFinder_IsIncluded" OnItemAdded="VariableFinder_ItemAdded" OnItemRemoved="VariableFinder_ItemRemoved" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
