<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="MedicationClasses_Update" %>
<%@ Register TagPrefix="medicationClasses" TagName="Attributes" Src="~/Areas/app/WebForms/MedicationClasses/Controls/Attributes.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, medicationclasses.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton runat="server" />
    <stxToolbar:SaveAndContinueButton runat="server" />
    <stxToolbar:CancelButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:ValidationSummary runat="server" />
    <medicationClasses:Attributes ID="Attributes" runat="server" OnGetData="GetEntity" />
</asp:Content>
