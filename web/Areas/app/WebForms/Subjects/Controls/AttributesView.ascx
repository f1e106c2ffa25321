<%@ Control Language="C#" Inherits="Subjects_Controls_AttributesView" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ReferenceId.Text %>" /></td>
        <td><%# Server.HtmlEncode(Subject.ReferenceId) %></td>
    </tr>
</table>
