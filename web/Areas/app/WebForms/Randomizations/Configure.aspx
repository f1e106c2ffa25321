<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Randomizations_Configure" %>
<%@ Register TagPrefix="randomizations" TagName="Attributes" Src="~/Areas/app/WebForms/Randomizations/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="randomizations" TagName="TreatmentGroupList" Src="~/Areas/app/WebForms/Randomizations/Controls/TreatmentGroupList.ascx" %>
<%@ Register TagPrefix="randomizations" TagName="StratificationFactors" Src="~/Areas/app/WebForms/Randomizations/Controls/StratificationFactors.ascx" %>
<%@ Register TagPrefix="variables" TagName="Finder" Src="~/Areas/app/WebForms/Variables/Controls/Finder.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, randomizations.configure.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton runat="server" />
    <stxToolbar:CancelButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxInput:ValidationSummary runat="server" />
    <asp:UpdatePanel ID="NavigationUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <stx:NavigationPanel ID="NavigationPanel" runat="server">
                <stxButton:ActivationButton ID="AttributesButton" runat="server" ResourceKey="RandomizationAttributes" ControlID="Attributes" />
                <stxButton:ActivationButton ID="TreatmentGroupButton" runat="server" ResourceKey="TreatmentGroupList" ControlID="TreatmentGroupList" />
                <stxButton:ActivationButton ID="StratificationFactorsButton" runat="server" ResourceKey="StratificationFactors" ControlID="StratificationFactors" Visible="<%# CanHaveStratificationFactors %>" />
                <stxButton:ActivationButton ID="VariableFinderButton" runat="server" ResourceKey="VariableFinder" ControlID="VariableFinder" Visible="<%# CanHaveStratificationFactors && CanUpdateConfiguration %>" />
            </stx:NavigationPanel>
        </ContentTemplate>
    </asp:UpdatePanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <randomizations:Attributes ID="Attributes" runat="server" OnGetData="GetEntity" OnRandomizationMethodChanged="Attributes_RandomizationMethodChanged" />
            <randomizations:TreatmentGroupList ID="TreatmentGroupList" runat="server" OnGetData="GetEntity" />
            <randomizations:StratificationFactors ID="StratificationFactors" runat="server" AllowDelete="<%# CanUpdateConfiguration %>" OnGetData="StratificationFactors_GetData" OnDelete="StratificationFactors_Delete" />
            <variables:Finder ID="VariableFinder" runat="server" OnGetData="VariableFinder_GetData" OnIsIncluded="VariableFinder_IsIncluded" OnIsSelectable="VariableFinder_IsSelectable" OnItemAdded="VariableFinder_ItemAdded" OnItemRemoved="VariableFinder_ItemRemoved" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
