<%@ Control Language="C#" Inherits="Randomizations_Controls_AttributesView" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, BlindingMethod.Text %>" /></td>
        <td><%# Entity.BlindingMethod %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, RandomizationMethod.Text %>" /></td>
        <td><%# Entity.RandomizationMethod %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, BlockSize.Text %>" /></td>
        <td><%# Server.HtmlEncode(Entity.BlockSizeList) %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IsSiteSpecific.Text %>" /></td>
        <td><%# Entity.IsSiteSpecific %></td>
    </tr>
</table>
<lv:StratificationFactorListView ID="ListView" runat="server" DataSource="<%# Entity.StratificationFactors %>">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, VariableName.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><%# Server.HtmlEncode(Convert.ToString(Container.Item["VariableName"])) %></td>
        </tr>
    </ItemTemplate>
</lv:StratificationFactorListView>
