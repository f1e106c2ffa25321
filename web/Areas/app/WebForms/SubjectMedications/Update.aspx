<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="SubjectMedications_Update" %>
<%@ Register TagPrefix="subjectMedications" TagName="Attributes" Src="~/Areas/app/WebForms/SubjectMedications/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="medications" TagName="SingleSelector" Src="~/Areas/app/WebForms/Medications/Controls/SingleSelector.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, subjectmedications.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton runat="server" />
    <stxToolbar:SaveAndContinueButton ID="SaveAndContinueButton" runat="server" />
    <stxToolbar:CancelButton runat="server" />
    <stxToolbar:ToolbarImageButton ID="SelectMedicationButton" runat="server" ResourceKey="SelectMedication" CausesValidation="false" Visible="<%# !IsUpdate %>" OnClick="SelectMedicationButton_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:PageDescriptionPanel ID="PageDescriptionPanel1" runat="server" />
    <stxInput:ValidationSummary runat="server" />
    <subjectMedications:Attributes ID="Attributes" runat="server" OnGetData="GetEntity" />
    <medications:SingleSelector ID="Selector" runat="server" OnGetData="Selector_GetData" OnSelected="Selector_Selected" />
</asp:Content>
