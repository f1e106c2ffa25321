<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Medications_Update" %>
<%@ Register TagPrefix="medications" TagName="Attributes" Src="~/Areas/app/WebForms/Medications/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="medications" TagName="MedicationClassList" Src="~/Areas/app/WebForms/Medications/Controls/MedicationClassList.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, medications.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton runat="server" />
    <stxToolbar:SaveAndContinueButton runat="server" />
    <stxToolbar:CancelButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:ValidationSummary runat="server" />
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="AttributesButton" runat="server" ResourceKey="MedicationAttributes" ControlID="Attributes" />
        <stxButton:ActivationButton ID="MedicationClassesButton" runat="server" ResourceKey="MedicationClassList" ControlID="MedicationClassList" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <medications:Attributes ID="Attributes" runat="server" OnGetData="GetEntity" />
            <medications:MedicationClassList ID="MedicationClassList" runat="server" OnGetData="GetEntity" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
