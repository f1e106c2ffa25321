<%@ Control Language="C#" Inherits="ChartItems_Controls_Attributes" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DataView.Text %>" /></td>
        <td>
            <asp:DropDownList ID="DataViewItemDefinitionDrop" runat="server" Visible='<%# !IsUpdate %>' DataSource='<%# DataViewItemData %>' DataValueField="DataViewItemDefinitionId" DataTextField="DisplayName" />
            <asp:Literal runat="server" Visible='<%# IsUpdate %>' Text='<%# DataViewItemDisplayName %>' />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, SeriesType.Text %>" /></td>
        <td><stxDrop:ResourceDrop ID="SeriesType" runat="server" ResourceKey="ChartSeriesType" InitialSelectedValue='<%# (int)Entity.ChartSeriesType %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Color.Text %>" /></td>
        <td><telerik:RadColorPicker ID="ColorPicker" runat="server" SelectedColor='<%# Entity.Color %>' /></td>
    </tr>
</table>
