<%@ Control Language="C#" Inherits="SubjectHome_Controls_VariableGroupSummary" %>
<asp:ListView runat="server" DataSource="<%# Entity %>">
    <LayoutTemplate>
        <table>
            <asp:PlaceHolder ID="itemPlaceholder" runat="server" />
        </table>
    </LayoutTemplate>
    <ItemTemplate>
        <tr>
            <td><stxButton:LinkButton runat="server" Text='<%# Server.HtmlEncode((string)Eval("VariableGroupName")) %>' NavigateUrl='<%# OnCreateUrl((int)Eval("VariableGroupId")).Create() %>' /></td>
            <td><%# Eval("DataCompletionStatus") %></td>
        </tr>
    </ItemTemplate>
</asp:ListView>
