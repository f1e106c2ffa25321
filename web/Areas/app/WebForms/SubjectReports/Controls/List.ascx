<%@ Control Language="C#" Inherits="SubjectReports_Controls_List" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<stxButton:NewButton ID="NewReportTemplateButton2" runat="server" EntityResourceKey="SubjectReport" OnClick="NewButton_Click" />
<lv:SubjectReportTemplateTableListView ID="ListView" runat="server" DataKeyNames="SubjectReportTemplateId">
    <HeaderTemplate>
        <th></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayName.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td>
                <stxButton:CopyButton ID="CopyButton" runat="server" CommandName="CopyItem" />
                <stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" />
            </td>
            <td><stxButton:LinkButton runat="server" Text="<%# Server.HtmlEncode(Container.Item.DisplayName) %>" CommandName="EditItem" /></td>
            <td><%# Server.HtmlEncode(Container.Item.Description) %></td>
        </tr>
    </ItemTemplate>
</lv:SubjectReportTemplateTableListView>
