<%@ Control Language="C#" Inherits="OutputIntervalGroups_Controls_Attributes" %>
<stxInput:ValidationSummary ID="ValidationSummary1" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><stxInput:TextBox ID="NameText" runat="server" Text='<%# Entity.IntervalGroupName %>' /></td>
    </tr>
</table>
