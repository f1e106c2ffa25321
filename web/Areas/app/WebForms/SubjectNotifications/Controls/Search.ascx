<%@ Control Language="C#" Inherits="SubjectNotifications_Controls_Search" %>
<%@ Register TagPrefix="subjectNotifications" TagName="List" Src="~/Areas/app/WebForms/SubjectNotifications/Controls/List.ascx" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ReferenceId.Text %>" /></td>
        <td><stxInput:TextBox ID="ReferenceId" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, FromDate.Text %>" /></td>
        <td><stxInput:DatePicker ID="FromDate" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ToDate.Text %>" /></td>
        <td><stxInput:DatePicker ID="ToDate" runat="server" /></td>
    </tr>
    <tr>
        <td></td>
        <td><stxButton:Button runat="server" ResourceKey="Search" OnClick="SearchButton_Click" /></td>
    </tr>
</table>
<subjectNotifications:List ID="NotificationList" runat="server" OnGetData="NotificationList_GetData" />
