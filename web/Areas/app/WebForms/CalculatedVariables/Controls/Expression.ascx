<%@ Control Language="C#" Inherits="CalculatedVariables_Controls_Expression" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="stxStd" Namespace="CymeVik.Web.UI.Controls.Standard" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><stxStd:Label ID="Label1" runat="server" Text="<%$ Resources:Labels, Language.Text %>" /></td>
        <td><stxInput:RadioButtonList ID="Language" runat="server" ListResourceKey="ScriptLanguage" InitialSelectedValue='<%# Entity.OutputVariable.ScriptLanguageId %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Expression.Text %>" /></td>
        <td><stxInput:TextBox ID="Expression" runat="server" Text='<%# Entity.OutputVariable.Expression %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UserDefinedFunctions.Text %>" /></td>
        <td><stxInput:TextArea ID="UserDefinedFunctions" runat="server" Text='<%# Entity.OutputVariable.UserDefinedFunctions %>' /></td>
    </tr>
</table>
<lv:DataSetInputVariableListView ID="AliasList" runat="server" DataKeyNames="DataSetInputVariableId" DataSource='<%# Entity.OutputVariable.DataSetInputVariableList %>' OnItemCommand="AliasList_ItemCommand">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Alias.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Interval.Text %>" /></th>
        <th></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><%# Eval("DataSetVariableAlias") %></td>
            <td><%# Eval("IntervalId") %></td>
            <td>
                <stxButton:VariableInformationButton ID="VariableInformationButton1" runat="server" Visible='<%# ShowInfomationIcon((CymeVik.Business.DataSets.DataSetInputVariable)DataBinder.GetDataItem(Container)) %>' UrlCreator='<%# GetInfomationIconUrlCreator((CymeVik.Business.DataSets.DataSetInputVariable)DataBinder.GetDataItem(Container)) %>' />
                <stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" />
            </td>
        </tr>
    </ItemTemplate>
</lv:DataSetInputVariableListView>
