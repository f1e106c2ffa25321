<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/SubjectDataEntry.Master" Inherits="SubjectHome_VariableGroupUpdate" %>
<%@ Register TagPrefix="dep" Namespace="CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore" Assembly="CymeVik.Web.UI" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, subjecthome.variablegroupupdate.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxInput:ValidationSummary runat="server" />
    <asp:CheckBox ID="ShowActionsMenuCheckBox" runat="server" Text="<%$ Resources:Labels, ShowActionsMenu.Text %>" />
    <dep:DataEntryPanel ID="DataEntryPanel" runat="server" ReadOnly="<%# !AllowSave %>" DisplayContext-ItemProvider="<%# DataSetAdapter %>" DisplayContext-Project="<%# ProjectValue %>" DisplayContext-CustomerId="<%# CustomerId %>" DisplayContext-IntervalId="<%# IntervalId %>" DisplayContext-VariableGroupId="<%# EntityId %>" />
    <stxButton:Button ID="SaveButton" runat="server" ResourceKey="Save" Visible="<%# AllowSave %>" OnClick="Save_Click" />
    <stxButton:Button ID="CancelButton" runat="server" ResourceKey="Cancel" CausesValidation="false" Visible="<%# AllowSave %>" OnClick="Cancel_Click" />
    <stxButton:Button ID="BackButton" runat="server" ResourceKey="Back" CausesValidation="false" Visible="<%# !AllowSave %>" OnClick="Cancel_Click" />
</asp:Content>
