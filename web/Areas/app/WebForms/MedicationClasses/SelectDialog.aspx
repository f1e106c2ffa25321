<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/PopupPage.Master" Inherits="MedicationClasses_SelectDialog" %>
<%@ Register TagPrefix="medicationClasses" TagName="Selector" Src="~/Areas/app/WebForms/MedicationClasses/Controls/Selector.ascx" %>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <h1><asp:Literal runat="server" Text="<%$ Resources:Labels, MedicationClassSelectorTitle.Text %>" /></h1>
    <asp:ValidationSummary runat="server" />
    <medicationClasses:Selector ID="MedicationClassSelector" runat="server" OnGetData="GetEntity" />
</asp:Content>
