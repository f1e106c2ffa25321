<%@ Control Language="C#" Inherits="Queries_Controls_Summary" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IntervalName.Text %>" /></td>
        <td><%# Server.HtmlEncode(Entity.IntervalName) %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, VariableGroupName.Text %>" /></td>
        <td><%# Server.HtmlEncode(Entity.VariableGroupName) %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, VariableName.Text %>" /></td>
        <td><%# Server.HtmlEncode(Entity.VariableName) %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Status.Text %>" /></td>
        <td><%# Entity.Status %></td>
    </tr>
</table>
