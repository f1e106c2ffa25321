<%@ Control Language="C#" Inherits="MedicationClasses_Controls_Attributes" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><stxInput:TextBox ID="MedicationClassName" runat="server" Text='<%# Entity.MedicationClassName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
        <td><stxInput:TextArea ID="Description" runat="server" Text='<%# Entity.Description %>' /></td>
    </tr>
</table>
