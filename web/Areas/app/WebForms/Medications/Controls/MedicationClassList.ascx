<%@ Control Language="C#" Inherits="Medications_Controls_MedicationClassList" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<%@ Register TagPrefix="medicationClasses" TagName="List" Src="~/Areas/app/WebForms/MedicationClasses/Controls/List.ascx" %>
<div>
    <stxButton:NewButton ID="OpenSelectMedicationClassesButton" runat="server" EntityResourceKey="MedicationClass" UrlCreator='<%# PageLinks.MedicationClasses.SelectDialog.UrlCreator() %>' />
    <asp:LinkButton ID="ContinueButton" runat="server" Text="<%$ Resources:Labels, ContinueButton.Text %>" OnClick="ContinueButton_Click" />
</div>
<medicationClasses:List ID="MedicationClassList" runat="server" ShowLinkButton="false" OnGetData="MedicationClassList_GetData" OnDelete="MedicationClassList_DeleteItem" />
