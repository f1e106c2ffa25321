<%@ Control Language="C#" Inherits="Randomizations_Controls_StratificationFactors" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:StratificationFactorListView ID="ListView" runat="server" DataKeyNames="VariableId">
    <HeaderTemplate>
        <th></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, VariableName.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" Visible="<%# AllowDelete %>" /></td>
            <td><%# Server.HtmlEncode(Convert.ToString(Container.Item["VariableName"])) %></td>
        </tr>
    </ItemTemplate>
</lv:StratificationFactorListView>
