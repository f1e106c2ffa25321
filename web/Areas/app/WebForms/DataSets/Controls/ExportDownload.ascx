<%@ Control Language="C#" Inherits="DataSets_Controls_ExportDownload" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Filter.Text %>" /></td>
        <td><asp:DropDownList ID="FilterDrop" runat="server" DataSource='<%# Filters %>' DataValueField="FilterId" DataTextField="FilterName" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ZipFile.Text %>" /></td>
        <td><stxInput:CheckBox ID="ZipFileCheckBox" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Page, DataSet_Export_ZipPassword %>" /></td>
        <td><stxInput:TextBox ID="ZipPasswordText" runat="server" /></td>
    </tr>
</table>
<stxButton:IconButton ID="CsvExportButton" runat="server" ResourceKey="CsvExport" OnClick="CsvExportButton_Click" />
<stxButton:IconButton ID="ExcelExportButton" runat="server" ResourceKey="ExcelExport" OnClick="ExcelExportButton_Click" />
<stxButton:IconButton ID="SpssExportButton" runat="server" ResourceKey="SpssExport" OnClick="SpssExportButton_Click" />
<stxButton:IconButton ID="WordExportButton" runat="server" ResourceKey="WordExport" OnClick="WordExportButton_Click" />
<stxButton:IconButton ID="SasDownloadButton" runat="server" ResourceKey="SasExport" OnClick="SasDownloadButton_Click" />
<asp:CheckBox ID="UseSeparateDataFile" runat="server" Text='<%# SeparateCodeAndDataText %>' />
