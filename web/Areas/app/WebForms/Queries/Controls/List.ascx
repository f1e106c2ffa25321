<%@ Control Language="C#" Inherits="Queries_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:QueryForDisplayListView ID="ListView" runat="server" DataKeyNames="QueryId">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, ReferenceId.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Project.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, IntervalName.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, VariableName.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxButton:LinkButton runat="server" Text="<%# Server.HtmlEncode(Container.Item.Name) %>" CommandName="EditItem" /></td>
            <td><%# Server.HtmlEncode(Container.Item.ReferenceId) %></td>
            <td><%# Server.HtmlEncode(Container.Item.ProjectName) %></td>
            <td><%# Server.HtmlEncode(Container.Item.IntervalName) %></td>
            <td><%# Server.HtmlEncode(Container.Item.VariableName) %></td>
        </tr>
    </ItemTemplate>
</lv:QueryForDisplayListView>
