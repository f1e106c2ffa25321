<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/PopupPage.Master" Inherits="MedicationGroups_SelectMedicationDialog" %>
<%@ Register TagPrefix="medications" TagName="SingleSelector" Src="~/Areas/app/WebForms/Medications/Controls/SingleSelector.ascx" %>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <h1><asp:Literal runat="server" Text="<%$ Resources:Labels, MedicationSingleSelectorTitle.Text %>" /></h1>
    <asp:ValidationSummary runat="server" />
    <medications:SingleSelector ID="Selector" runat="server" OnGetData="Selector_GetData" OnSelected="Selector_Selected" />
    <stxButton:Button ID="SelectMedicationButton" runat="server" ResourceType="ToolbarButton" ResourceKey="SelectMedication" OnClick="SelectMedicationButton_Click" />
</asp:Content>
