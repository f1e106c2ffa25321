<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="MedicationGroups_Update" %>
<%@ Register TagPrefix="medicationGroups" TagName="Attributes" Src="~/Areas/app/WebForms/MedicationGroups/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="medicationGroups" TagName="MedicationList" Src="~/Areas/app/WebForms/MedicationGroups/Controls/MedicationList.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, medicationGroups.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton runat="server" />
    <stxToolbar:SaveAndContinueButton runat="server" />
    <stxToolbar:CancelButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="AttributesButton" runat="server" ResourceKey="MedicationGroupAttributes" ControlID="Attributes" />
        <stxButton:ActivationButton ID="MedicationsButton" runat="server" ResourceKey="MedicationList" ControlID="MedicationList" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <medicationGroups:Attributes ID="Attributes" runat="server" OnGetData="GetEntity" />
            <medicationGroups:MedicationList ID="MedicationList" runat="server" OnGetData="Medication_GetData" OnDelete="Medication_DeleteItem" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
