<%@ Control Language="C#" Inherits="DataSets_Controls_ExportPreview" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, MaxRowsToPreview.Text %>" /></td>
        <td><stxInput:TextBox ID="MaxRowsToPreviewText" runat="server" Text='<%# MaxRowsToPreview %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Filter.Text %>" /></td>
        <td><asp:DropDownList ID="FilterDrop" runat="server" DataSource='<%# Filters %>' DataValueField="FilterId" DataTextField="FilterName" /></td>
    </tr>
</table>
<stxButton:Button ID="SubmitButton" runat="server" ResourceKey="Submit" OnClick="SubmitButton_Click" />
<asp:Panel ID="WebPreviewPanel" runat="server" />
