<%@ Control Language="C#" Inherits="DataViews_Controls_ComponentSelector" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DataViewColumnsHeading.Text %>" /></td>
        <td>
            <asp:DropDownList ID="ColumnsDrop" runat="server" />
            <stxButton:Button ID="AddColumnButton" runat="server" ResourceKey="Add" OnClick="AddColumnButton_Click" />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Variable.Text %>" /></td>
        <td><asp:DropDownList ID="RowsDrop" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RowsDrop_SelectedIndexChanged" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AggregationMethod.Text %>" /></td>
        <td><asp:DropDownList ID="AggregationMethodDrop" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DecimalPoints.Text %>" /></td>
        <td><stxInput:TextBox ID="DecimalPoints" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DecimalPointsStandardDeviation.Text %>" /></td>
        <td><stxInput:TextBox ID="DecimalPoints2" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Template.Text %>" /></td>
        <td><stxInput:TextBox ID="Template" runat="server" /></td>
    </tr>
</table>
<stxButton:Button ID="AddItemButton" runat="server" ResourceKey="Add" OnClick="AddItemButton_Click" />
