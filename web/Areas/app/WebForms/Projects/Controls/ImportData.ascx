<%@ Control Language="C#" Inherits="Projects_Controls_ImportData" %>
<%@ Register TagPrefix="projects" TagName="ImportDataOptions" Src="~/Areas/app/WebForms/Projects/Controls/ImportDataOptions.ascx" %>
<%@ Register TagPrefix="projects" TagName="ImportDataActionPlan" Src="~/Areas/app/WebForms/Projects/Controls/ImportDataActionPlan.ascx" %>
<asp:ValidationSummary runat="server" />
<projects:ImportDataOptions ID="Options" runat="server" OnGenerateActionPlan="Options_GenerateActionPlan" />
<projects:ImportDataActionPlan ID="ActionPlan" runat="server" Visible="false" OnGetData="ActionPlan_GetData" />
<table id="ImportDataTable" runat="server" visible="false">
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, SubjectDataImport.ImportData.Text %>" /></td>
        <td><stxButton:Button ID="ImportButton" runat="server" ResourceKey="ImportData" OnClick="ImportButton_Click" /></td>
    </tr>
</table>
<div id="ImportSuccessful" runat="server" visible="false"><asp:Literal runat="server" Text="<%$ Resources:Labels, ImportSuccessful.Text %>" /></div>
