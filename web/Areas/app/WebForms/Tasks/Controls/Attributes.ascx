<%@ Control Language="C#" Inherits="Tasks_Controls_Attributes" %>
<%@ Register TagPrefix="stxDrop" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Project.Text %>" /></td>
        <td><stxDrop:ProjectDrop ID="ProjectsDrop" runat="server" Projects='<%# Projects %>' ProjectId='<%# ProjectValue.ProjectId %>' OnProjectChanged="ProjectsDrop_ProjectChanged" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><stxInput:TextBox ID="NameText" runat="server" Text='<%# Entity.TaskName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Priority.Text %>" /></td>
        <td><stxDrop:ResourceDrop ID="PriorityDrop" runat="server" ResourceKey="TaskPriority" OrderByValue="true" IgnoreValue="99" InitialSelectedValue='<%# ((int)Entity.Priority).ToString() %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Status.Text %>" /></td>
        <td><stxDrop:ResourceDrop ID="StatusDrop" runat="server" ResourceKey="TaskStatus" OrderByValue="true" IgnoreValue="-99" InitialSelectedValue='<%# ((int)Entity.Status).ToString() %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DueDate.Text %>" /></td>
        <td><stxInput:DatePicker ID="DueDate" runat="server" SelectedDate='<%# Entity.DueDate %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DueTime.Text %>" /></td>
        <td><stxInput:TimePicker ID="DueTime" runat="server" SelectedDate='<%# Entity.IsForEntireDay ? (DateTime?)null : Entity.DueDate %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AssignedTo.Text %>" /></td>
        <td><stxDrop:EntityDrop ID="AssignedToDrop" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
        <td><stxInput:TextArea ID="DescriptionText" runat="server" Text='<%# Entity.Description %>' /></td>
    </tr>
</table>
