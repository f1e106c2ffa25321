<%@ Control Language="C#" Inherits="Randomizations_Controls_RandomizeSubject" %>
<table>
    <tr runat="server" visible="<%# ShowSiteDropDown %>">
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Site.Text %>" /></td>
        <td><asp:DropDownList ID="SiteDrop" runat="server" DataSource="<%# Sites %>" DataTextField="SiteName" DataValueField="SiteId" /></td>
    </tr>
    <tr runat="server" visible="<%# !ShowSiteDropDown %>">
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Site.Text %>" /></td>
        <td><%# Server.HtmlEncode(SiteName) %></td>
    </tr>
</table>
<asp:ListView ID="ListView" runat="server" DataSource="<%# Entity.DataSet.StratificationFactor.DefaultView %>">
    <LayoutTemplate>
        <table>
            <tr>
                <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Variable.Text %>" /></th>
                <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Value.Text %>" /></th>
            </tr>
            <asp:PlaceHolder ID="itemPlaceholder" runat="server" />
        </table>
    </LayoutTemplate>
    <ItemTemplate>
        <tr>
            <td><%# Server.HtmlEncode(Convert.ToString(Eval("VariableName"))) %></td>
            <td><%# Server.HtmlEncode(GetVariableValue((System.Data.DataRowView)Container.DataItem)) %></td>
        </tr>
    </ItemTemplate>
</asp:ListView>
