<%@ Control Language="C#" Inherits="SubjectMedications_Control_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:SubjectMedicationListView ID="ListView" runat="server" DataKeyNames="SubjectMedicationId">
    <HeaderTemplate>
        <th></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, MedicationStartDate.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Dose.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, TimesPerDay.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Active.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" /></td>
            <td><%# Container.Item.BeginDate.ToShortDateString() %></td>
            <td><%# Container.Item.Dose %></td>
            <td><%# Container.Item.TimesPerDay %></td>
            <td><%# IsActiveMedication(Container.Item) %></td>
        </tr>
    </ItemTemplate>
</lv:SubjectMedicationListView>
