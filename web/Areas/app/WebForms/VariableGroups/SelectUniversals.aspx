<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="VariableGroups_SelectUniversals" %>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarImageButton ID="SaveAndReturnButton" runat="server" ResourceKey="SaveAndReturn" />
    <stxToolbar:ToolbarImageButton ID="SaveAndContinueButton" runat="server" ResourceKey="SaveAndContinue" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="AttributesButton" runat="server" ResourceKey="UniversalVariables" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate></ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
