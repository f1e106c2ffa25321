<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="TreatmentGroups_Update" %>
<%@ Register TagPrefix="stxValidators" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, treatmentgroups.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton runat="server" />
    <stxToolbar:CancelButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
    <table>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, TreatmentCode.Text %>" /></td>
            <td>
                <stxInput:TextBox ID="TreatmentCode" runat="server" Text='<%# Entity.TreatmentCode %>' />
                <stxValidators:CodeValidator ID="CodeValidator" runat="server" ControlToValidate="TreatmentCode" OnValidateCodeUnique="ValidateTreatmentCode" />
            </td>
        </tr>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayName.Text %>" /></td>
            <td><stxInput:TextBox ID="DisplayName" runat="server" Text='<%# Entity.DisplayName %>' /></td>
        </tr>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, TreatmentName.Text %>" /></td>
            <td><stxInput:TextArea ID="TreatmentName" runat="server" Text='<%# Entity.TreatmentName %>' /></td>
        </tr>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Weight.Text %>" /></td>
            <td><stxInput:TextBox ID="TreatmentWeight" runat="server" Text='<%# Entity.TreatmentWeight %>' /></td>
        </tr>
    </table>
</asp:Content>
