<%@ Control Language="C#" Inherits="Charts_Controls_Design" %>
<%@ Register TagPrefix="stxCtl" Namespace="CymeVik.Web.UI.App_Code.Controls" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Height.Text %>" /></td>
        <td><stxInput:TextBox ID="Height" runat="server" Text='<%# Entity.ChartDisplayProperties.Height %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Width.Text %>" /></td>
        <td><stxInput:TextBox ID="Width" runat="server" Text='<%# Entity.ChartDisplayProperties.Width %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, FromBackColor.Text %>" /></td>
        <td><telerik:RadColorPicker ID="FromBackColor" runat="server" SelectedColor='<%# Entity.ChartDisplayProperties.BackColorFrom %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ToBackColor.Text %>" /></td>
        <td><telerik:RadColorPicker ID="ToBackColor" runat="server" SelectedColor='<%# Entity.ChartDisplayProperties.BackColorTo %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Title.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="Title" runat="server" Text='<%# Entity.ChartTitle %>' />
            <stxCtl:FontInfoSelector ID="TitleFontInfo" runat="server" FontInfo='<%# Entity.ChartDisplayProperties.FontInfo %>' />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Legend.Text %>" /></td>
        <td>
            <telerik:RadColorPicker ID="LegendBackColor" runat="server" SelectedColor='<%# Entity.ChartDisplayProperties.LegendDefinition.BackColor %>' />
            <stxCtl:FontInfoSelector ID="LegendFontInfo" runat="server" FontInfo='<%# Entity.ChartDisplayProperties.LegendDefinition.FontInfo %>' />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, XAxis.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="XAxisTitle" runat="server" Text='<%# Entity.XAxis.AxisTitle %>' />
            <stxCtl:FontInfoSelector ID="XAxisFontInfo" runat="server" FontInfo='<%# Entity.XAxis.FontInfo %>' />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, YAxis.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="YAxisTitle" runat="server" Text='<%# Entity.YAxis.AxisTitle %>' />
            <stxCtl:FontInfoSelector ID="YAxisFontInfo" runat="server" FontInfo='<%# Entity.YAxis.FontInfo %>' />
        </td>
    </tr>
</table>
