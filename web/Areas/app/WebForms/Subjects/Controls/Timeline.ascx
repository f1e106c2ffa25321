<%@ Control Language="C#" Inherits="Subjects_Controls_Timeline" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:IntervalEncounterListView ID="ListView" runat="server" DataKeyNames="IntervalId,EncounterId" OnItemCommand="ListView_ItemCommand">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, IntervalName.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, EncounterDate.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><asp:LinkButton runat="server" CommandName="EditEncounter" Enabled="<%# CanCreateEncounter(Container.Item) %>" Text="<%# Server.HtmlEncode(Container.Item.IntervalName) %>" /></td>
            <td><%# Container.Item.EncounterDate.HasValue ? Container.Item.EncounterDate.Value.ToShortDateString() : "" %></td>
        </tr>
    </ItemTemplate>
</lv:IntervalEncounterListView>
<asp:PlaceHolder ID="itemPlaceHolder" runat="server" />
