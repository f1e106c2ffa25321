<%@ Control Language="C#" Inherits="SubjectHome_Controls_Home" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="subjectHome" TagName="VariableGroupSummary" Src="~/Areas/app/WebForms/SubjectHome/Controls/VariableGroupSummary.ascx" %>
<p><%# Introduction %></p>
<subjectHome:VariableGroupSummary ID="VariableGroupSummary" runat="server" OnGetData="VariableGroupSummary_GetData" OnCreateUrl="VariableGroupSummary_CreateUrl" />
<h2><asp:Literal runat="server" Text="<%$ Resources:Labels, FollowUpScheduleHeading.Text %>" /></h2>
<lv:IntervalEncounterListView ID="FollowUpSchedule" runat="server" DataSource="<%# Entity.IntervalEncounterList %>">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, IntervalName.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, EncounterDate.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><%# Server.HtmlEncode(Container.Item.IntervalName) %></td>
            <td><%# Container.Item.EncounterDate.HasValue ? Container.Item.EncounterDate.Value.ToShortDateString() : "" %></td>
        </tr>
    </ItemTemplate>
</lv:IntervalEncounterListView>
<asp:ListView runat="server" DataSource="<%# UniversalReports %>">
    <LayoutTemplate>
        <ul><asp:PlaceHolder ID="itemPlaceHolder" runat="server" /></ul>
    </LayoutTemplate>
    <ItemTemplate>
        <li><stxButton:LinkButton runat="server" Text='<%# Server.HtmlEncode((string)Eval("Name")) %>' NavigateUrl='<%# GetReportPdfUrlCreator((CymeVik.Common.Core.Entities.IDescriptiveEntity)Container.DataItem, null).Create() %>' /></li>
    </ItemTemplate>
</asp:ListView>
