<%@ Control Language="C#" Inherits="Tasks_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:TaskListView ID="ListView" runat="server" DataKeyNames="TaskId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Complete.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, DueDate.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, AssignedTo.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxButton:DeleteButton runat="server" CommandName="DeleteItem" /></td>
            <td><asp:CheckBox ID="IsCompleteCheckBox" runat="server" AutoPostBack="true" Checked='<%# Container.Item.Status == CymeVik.Common.Core.Enums.TaskStatus.Complete %>' OnCheckedChanged="IsCompleteCheckBox_CheckedChanged" /></td>
            <td><%# Container.Item.TaskName %></td>
            <td><%# Container.Item.DueDate %></td>
            <td><%# Container.Item.User == null ? null : Container.Item.User.DisplayName %></td>
        </tr>
    </ItemTemplate>
</lv:TaskListView>
