<%@ Control Language="C#" Inherits="Projects_Controls_ImportDataActionPlan" %>
<div id="Div1" runat="server"><h2><asp:Literal runat="server" Text="<%$ Resources:Labels, SubjectDataImport.ReviewActionPlan.Text %>" /></h2></div>
<asp:ListView ID="ListView1" runat="server" DataSource='<%# Entity.VariableModifications %>'>
    <LayoutTemplate>
        <table>
            <tr>
                <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Variable.Text %>" /></th>
                <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Added.Text %>" /></th>
                <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Updated.Text %>" /></th>
                <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Deleted.Text %>" /></th>
            </tr>
            <asp:PlaceHolder ID="itemPlaceholder" runat="server" />
        </table>
    </LayoutTemplate>
    <ItemTemplate>
        <tr>
            <td><%# Eval("Key") %></td>
            <td><%# FormatValue((int?)Eval("Value.Added")) %></td>
            <td><%# FormatValue((int?)Eval("Value.Updated")) %></td>
            <td><%# FormatValue((int?)Eval("Value.Deleted")) %></td>
        </tr>
    </ItemTemplate>
</asp:ListView>
