<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/PopupPage.Master" Inherits="SubjectMedications_History" %>
<%@ Register TagPrefix="appCode" Namespace="App_Code" Assembly="CymeVik.Web" %>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <appCode:SubjectMedicationAuditLogListView ID="List" runat="server" DataSource='<%# System.Linq.Enumerable.ToList(Entity) %>'>
        <HeaderTemplate>
            <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Action.Text %>" /></th>
            <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Date.Text %>" /></th>
            <th><asp:Literal runat="server" Text="<%$ Resources:Labels, User.Text %>" /></th>
            <th><asp:Literal runat="server" Text="<%$ Resources:Labels, BeginDate.Text %>" /></th>
            <th><asp:Literal runat="server" Text="<%$ Resources:Labels, EndDate.Text %>" /></th>
            <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Dose.Text %>" /></th>
            <th><asp:Literal runat="server" Text="<%$ Resources:Labels, TimesPerDay.Text %>" /></th>
            <th><asp:Literal runat="server" Text="<%$ Resources:Labels, AdministrationRoute.Text %>" /></th>
            <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Notes.Text %>" /></th>
            <th><asp:Literal runat="server" Text="<%$ Resources:Labels, ChangeReason.Text %>" /></th>
        </HeaderTemplate>
        <ItemTemplate>
            <tr>
                <td><%# Server.HtmlEncode(Container.Item.ActionTaken) %></td>
                <td><%# Container.Item["ActionDate"] %></td>
                <td><%# Server.HtmlEncode(Container.Item["Username"] as string) %></td>
                <td class="<%# GetClass("BeginDate", Container.Item) %>"><%# Container.Item.IsNull("NewBeginDate") ? "" : ((DateTime)Container.Item["NewBeginDate"]).ToShortDateString() %></td>
                <td class="<%# GetClass("EndDate", Container.Item) %>"><%# Container.Item.IsNull("NewEndDate") ? "" : ((DateTime)Container.Item["NewEndDate"]).ToShortDateString() %></td>
                <td class="<%# GetClass("Dose", Container.Item) %>"><%# Container.Item["NewDose"] %></td>
                <td class="<%# GetClass("TimesPerDay", Container.Item) %>"><%# Container.Item["NewTimesPerDay"] %></td>
                <td class="<%# GetClass("AdministrationRouteId", Container.Item) %>"><%# Server.HtmlEncode(Container.Item["NewAdministrationRouteName"] as string) %></td>
                <td class="<%# GetClass("Note", Container.Item) %>"><%# Server.HtmlEncode(Container.Item["NewNote"] as string) %></td>
                <td><%# Server.HtmlEncode(Container.Item["ChangeReason"] as string) %></td>
            </tr>
        </ItemTemplate>
    </appCode:SubjectMedicationAuditLogListView>
</asp:Content>
