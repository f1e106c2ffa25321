<%@ Control Language="C#" Inherits="Subjects_Controls_ShowTreatment" %>
<table>
    <tr>
        <td><stxButton:IconButton runat="server" ResourceKey="ShowTreatment" OnClick="ShowTreatment_Click" /></td>
    </tr>
    <tr id="TreatementRow" runat="server" visible="false">
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Treatment.Text %>" /></td>
    </tr>
</table>
