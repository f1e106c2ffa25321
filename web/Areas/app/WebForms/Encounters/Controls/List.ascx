<%@ Control Language="C#" Inherits="Encounters_Controls_List" %>
<%@ Import Namespace="CymeVik.Common.Core.Enums" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:IntervalValueListView ID="IntervalsListView" runat="server" DataKeyNames="IntervalId" DataSource="<%# Intervals %>" Visible="<%# HasSubjectManagementRole %>">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Intervals.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><%# Server.HtmlEncode(Container.Item.IntervalName) %></td>
        </tr>
    </ItemTemplate>
</lv:IntervalValueListView>
<lv:EncounterListView ID="ListView" runat="server" DataKeyNames="EncounterId">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, IntervalName.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, EncounterDate.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, DataCompletionStatusListHeader.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr class="<%# GetRowCssClass((DataCompletionStatus)Container.Item.DataCompletionStatusId) %>">
            <td><%# Server.HtmlEncode(Container.Item.IntervalName) %></td>
            <td><%# Container.Item.IsEncounterDateNull() ? "" : Container.Item.EncounterDate.ToShortDateString() %></td>
            <td><%# GetCompletionStatusLabel((DataCompletionStatus)Container.Item.DataCompletionStatusId) %></td>
        </tr>
    </ItemTemplate>
</lv:EncounterListView>
