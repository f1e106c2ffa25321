<%@ Control Language="C#" Inherits="Encounters_Controls_MaintenanceList" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:EncounterListView ID="ListView" runat="server" DataKeyNames="EncounterId">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, IntervalName.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, EncounterDate.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><%# Server.HtmlEncode(Container.Item.IntervalName) %></td>
            <td><%# Container.Item.IsEncounterDateNull() ? "" : Container.Item.EncounterDate.ToShortDateString() %></td>
        </tr>
    </ItemTemplate>
</lv:EncounterListView>
