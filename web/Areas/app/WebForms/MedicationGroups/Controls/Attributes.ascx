<%@ Control Language="C#" Inherits="MedicationGroups_Controls_Attributes" %>
<stxInput:ValidationSummary ID="ValidationSummary1" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><stxInput:TextBox ID="MedicationGroupName" runat="server" Text='<%# Entity.MedicationGroupName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
        <td><stxInput:TextArea ID="Description" runat="server" Text='<%# Entity.Description %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DataExportName.Text %>" /></td>
        <td><stxInput:TextBox ID="DataExportName" runat="server" Text='<%# Entity.DataExportName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UnitOfMeasure.Text %>" /></td>
        <td><stxInput:TextBox ID="UnitOfMeasure" runat="server" Text='<%# Entity.UnitOfMeasure %>' /></td>
    </tr>
</table>
