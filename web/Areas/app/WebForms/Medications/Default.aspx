<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Medications_Default" %>
<%@ Register TagPrefix="medications" TagName="List" Src="~/Areas/app/WebForms/Medications/Controls/List.ascx" %>
<%@ Register TagPrefix="medicationClasses" TagName="List" Src="~/Areas/app/WebForms/MedicationClasses/Controls/List.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, medications.default.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="MedicationsButton" runat="server" ResourceKey="MedicationList" ControlID="MedicationList" />
        <stxButton:ActivationButton ID="MedicationClassesButton" runat="server" ResourceKey="MedicationClassList" ControlID="MedicationClassList" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <medications:List ID="MedicationList" runat="server" AllowImport="true" OnGetData="MedicationList_GetData" OnClearData="MedicationList_ClearData" OnDelete="Medication_DeleteItem" />
            <medicationClasses:List ID="MedicationClassList" runat="server" OnGetData="MedicationClassList_GetData" OnDelete="MedicationClass_DeleteItem" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
