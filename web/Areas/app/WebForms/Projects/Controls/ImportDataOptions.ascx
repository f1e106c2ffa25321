<%@ Control Language="C#" Inherits="Projects_Controls_ImportDataOptions" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ImportFile.Text %>" /></td>
        <td><stxInput:FileUpload ID="ImportFileUpload" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IgnoreBlankValues.Text %>" /></td>
        <td><stxInput:CheckBox ID="IgnoreBlankValues" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AllowSubjectsToExist.Text %>" /></td>
        <td><stxInput:CheckBox ID="AllowSubjectsToExist" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AddImportedMedicationsToProject.Text %>" /></td>
        <td><stxInput:CheckBox ID="AddImportedMedicationsToProject" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IncludeDuplicateSubjectMedications.Text %>" /></td>
        <td><stxInput:CheckBox ID="IncludeDuplicateSubjectMedications" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, PerformDetailedValidation.Text %>" /></td>
        <td><stxInput:CheckBox ID="PerformDetailedValidation" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, SendWelcomeEmail.Text %>" /></td>
        <td><stxInput:CheckBox ID="SendWelcomeEmail" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ChangeReason.Text %>" /></td>
        <td><stxInput:TextArea ID="ChangeReason" runat="server" /></td>
    </tr>
    <tr>
        <td></td>
        <td><stxButton:Button ID="GenerateActionPlanButton" runat="server" ResourceKey="GenerateActionPlan" OnClick="GenerateActionPlan_Click" /></td>
    </tr>
</table>
