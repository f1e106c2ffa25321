<%@ Control Language="C#" Inherits="CymeVik.Web.App.VariableGroups.Controls.Preview" %>
<%@ Register TagPrefix="dep" Namespace="CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore" Assembly="CymeVik.Web.UI" %>
<asp:CheckBox ID="PerformValidation" runat="server" Text="<%$ Resources:Labels, PerformValidation.Text %>" OnCheckedChanged="PerformValidation_CheckedChanged" />
<asp:CheckBox ID="ShowActionsMenuCheckBox" runat="server" Text="<%$ Resources:Labels, ShowActionsMenu.Text %>" />
<asp:Literal runat="server" Text="<%$ Resources:Labels, EncounterDate.Text %>" />
<telerik:RadDatePicker ID="EncounterDateText" runat="server" />
<stxButton:IconButton runat="server" ResourceKey="PdfExport" OnClick="PDF_Click" />
<stxInput:ValidationSummary ID="ValidationSummary1" runat="server" />
<dep:DataEntryPanel ID="DataEntryPanel" runat="server" DisplayContext-ItemProvider='<%# Provider %>' DisplayContext-Preview="true" />
