<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/PopupPage.Master" Inherits="Medications_Import" %>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <h1><asp:Literal runat="server" Text="<%$ Resources:Labels, MedicationImportTitle.Text %>" /></h1>
    <asp:ValidationSummary runat="server" />
    <table>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ImportFile.Text %>" /></td>
            <td><asp:FileUpload ID="ImportFileUpload" runat="server" /></td>
        </tr>
    </table>
</asp:Content>
