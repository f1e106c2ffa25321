<%@ Control Language="C#" Inherits="SubjectHome_Controls_EncounterOverview" %>
<%@ Register TagPrefix="subjectHome" TagName="VariableGroupSummary" Src="~/Areas/app/WebForms/SubjectHome/Controls/VariableGroupSummary.ascx" %>
<p><%# Introduction %></p>
<subjectHome:VariableGroupSummary ID="VariableGroupSummary" runat="server" OnGetData="VariableGroupSummary_GetData" OnCreateUrl="VariableGroupSummary_CreateUrl" />
<hr id="Hr1" runat="server" />
<asp:ListView runat="server" DataSource="<%# EncounterReports %>">
    <LayoutTemplate>
        <ul><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></ul>
    </LayoutTemplate>
    <ItemTemplate>
        <li><stxButton:LinkButton runat="server" Text='<%# Server.HtmlEncode((string)Eval("Name")) %>' NavigateUrl='<%# GetReportPdfUrlCreator((CymeVik.Common.Core.Entities.IDescriptiveEntity)Container.DataItem, Entity.EncounterId).Create() %>' /></li>
    </ItemTemplate>
</asp:ListView>
<asp:ListView runat="server" DataSource="<%# UniversalReports %>">
    <LayoutTemplate>
        <ul><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></ul>
    </LayoutTemplate>
    <ItemTemplate>
        <li><stxButton:LinkButton runat="server" Text='<%# Server.HtmlEncode((string)Eval("Name")) %>' NavigateUrl='<%# GetReportPdfUrlCreator((CymeVik.Common.Core.Entities.IDescriptiveEntity)Container.DataItem, null).Create() %>' /></li>
    </ItemTemplate>
</asp:ListView>
