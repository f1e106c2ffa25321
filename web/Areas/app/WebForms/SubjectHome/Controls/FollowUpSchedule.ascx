<%@ Control Language="C#" Inherits="SubjectHome_Controls_FollowUpSchedule" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<h2><asp:Literal runat="server" Text="<%$ Resources:Labels, FollowUpScheduleHeading.Text %>" /></h2>
<lv:IntervalEncounterListView ID="FollowUpSchedule" runat="server" DataSource="<%# Entity.IntervalEncounterList %>" Visible="<%# HasFixedOrScheduledNonFixedIntervals %>">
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
<asp:ListView ID="ActionsListView" runat="server" DataSource="<%# CreatableNonFixedIntervals %>" DataKeyNames="EntityId">
    <LayoutTemplate>
        <ul><asp:PlaceHolder ID="itemPlaceHolder" runat="server" /></ul>
    </LayoutTemplate>
    <ItemTemplate>
        <li><stxButton:PageButton runat="server" Text='<%# Server.HtmlEncode((string)Eval("Name")) %>' OnClick="NewEncounter_Click" /></li>
    </ItemTemplate>
</asp:ListView>
<asp:ListView ID="NonFixedEncountersListView" runat="server" DataSource="<%# NonFollowUpScheduleIntervalsThatHaveEncounters %>">
    <LayoutTemplate>
        <ul><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></ul>
    </LayoutTemplate>
    <ItemTemplate>
        <li><stxButton:SecureLinkButton ID="IntervalLinkButton" runat="server" Text='<%# Server.HtmlEncode((string)Eval("Name")) %>' NavigateUrl='<%# PageLinks.SubjectHome.Index.IndexUrlCreator((int)ProjectId, (int)Eval("EntityId"), null).Create() %>' /></li>
    </ItemTemplate>
</asp:ListView>
