<%@ Control Language="C#" Inherits="SubjectMedications_Controls_Attributes" %>
<%@ Register TagPrefix="stxData" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Medication.Text %>" /></td>
        <td><stxData:EntityDrop ID="Medication" runat="server" AutoPostBack="true" Entities="<%# ProjectMedications %>" InitialSelectedValue="<%# Entity.MedicationId.ToString() %>" Enabled="<%# !IsUpdate %>" OnSelectedIndexChanged="Medication_SelectedIndexChanged" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, BeginDate.Text %>" /></td>
        <td><stxInput:DatePicker ID="BeginDate" runat="server" SelectedDate="<%# Entity.BeginDate %>" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EndDate.Text %>" /></td>
        <td><stxInput:DatePicker ID="EndDate" runat="server" SelectedDate="<%# Entity.EndDate %>" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Dose.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="Dose" runat="server" Text='<%# Entity.Dose %>' />
            <asp:Label ID="UnitOfMeasureLabel" runat="server" Text="<%# UnitOfMeasure %>" />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, TimesPerDay.Text %>" /></td>
        <td><stxInput:TextBox ID="TimesPerDay" runat="server" Text='<%# Entity.TimesPerDay %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AdministrationRoute.Text %>" /></td>
        <td><stxData:ResourceDrop ID="AdministrationRoute" runat="server" ResourceKey="AdministrationRoute" InitialSelectedValue="<%# Convert.ToString(Entity.AdministrationRouteId) %>" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Notes.Text %>" /></td>
        <td><stxInput:TextArea ID="Notes" runat="server" Text='<%# Entity.Note %>' /></td>
    </tr>
    <tr runat="server" visible="<%# IsUpdate && Project.UseChangeReason %>">
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ChangeReason.Text %>" /></td>
        <td><stxInput:TextArea ID="ChangeReason" runat="server" Text='<%# Entity.ChangeReason %>' /></td>
    </tr>
</table>
