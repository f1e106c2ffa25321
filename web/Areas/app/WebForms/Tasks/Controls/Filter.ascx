<%@ Control Language="C#" Inherits="Tasks_Controls_Filter" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, TaskFilterDateRange.Text %>" /></td>
        <td><stxDrop:ResourceDrop ID="DateRangeTypeDrop" runat="server" ResourceKey="TaskFilterDateRangeType" OrderByValue="true" InitialSelectedValue='<%# Entity.DateRangeType == CymeVik.Business.Tasks.TaskFilterDateRangeType.None ? null : ((int)Entity.DateRangeType).ToString() %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, TaskFilterFromDate.Text %>" /></td>
        <td><stxInput:DatePicker ID="FromDate" runat="server" SelectedDate='<%# Entity.FromDate %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, TaskFilterToDate.Text %>" /></td>
        <td><stxInput:DatePicker ID="ToDate" runat="server" SelectedDate='<%# Entity.ToDate %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Status.Text %>" /></td>
        <td><stxDrop:ResourceDrop ID="StatusDrop" runat="server" ResourceKey="TaskStatus" OrderByValue="true" InitialSelectedValue='<%# ((int)Entity.Status).ToString() %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AssignedTo.Text %>" /></td>
        <td><asp:DropDownList ID="AssignedToDrop" runat="server" SelectedValue='<%# SelectedAssignedToUserId %>' /></td>
    </tr>
    <tr>
        <td></td>
        <td><stxButton:Button runat="server" ResourceKey="Submit" OnClick="Submit_Click" /></td>
    </tr>
</table>
<telerik:RadCalendar ID="Calendar" runat="server" />
