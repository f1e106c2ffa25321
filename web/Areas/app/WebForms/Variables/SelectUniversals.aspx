<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Variables_SelectUniversals" %>
<%@ Register TagPrefix="variables" TagName="ListByGroup" Src="~/Areas/app/WebForms/Variables/Controls/ListByGroup.ascx" %>
<%@ Register TagPrefix="variables" TagName="Finder" Src="~/Areas/app/WebForms/Variables/Controls/Finder.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, variables.selectuniversals.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel runat="server">
        <stxButton:ActivationButton ID="ListButton" runat="server" ResourceKey="SelectUniversalsVariableList" ControlID="List" />
        <stxButton:ActivationButton ID="VariableFinderButton" runat="server" ResourceKey="VariableFinder" ControlID="VariableFinder" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <variables:ListByGroup ID="List" runat="server" OnGetData="List_GetData" OnDelete="List_Delete" />
            <variables:Finder ID="VariableFinder" runat="server" OnGetData="VariableFinder_GetData" OnIsIncluded="VariableFinder_IsIncluded" OnIsUnSelectable="VariableFinder_IsUnSelectable" OnItemAdded="VariableFinder_OnItemAdded" OnItemRemoved="VariableFinder_OnItemRemoved" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
