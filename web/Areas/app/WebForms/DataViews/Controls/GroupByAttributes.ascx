<%@ Control Language="C#" Inherits="DataViews_Controls_GroupByAttributes" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Variable.Text %>" /></td>
        <td><%# VariableName %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><stxInput:TextBox ID="Name" runat="server" Text='<%# Entity.DisplayName %>' /></td>
    </tr>
</table>
