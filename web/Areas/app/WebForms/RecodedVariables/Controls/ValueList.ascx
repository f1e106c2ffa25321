<%@ Control Language="C#" Inherits="RecodedVariables_Controls_ValueList" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:RecodedVariableValueListView ID="ValueListView" runat="server" DataKeyNames="RecodedVariableValueId" DataSource='<%# Entity.OutputVariable.RecodedVariableValueList %>'>
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Value.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayName.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Summary.Text %>" /></th>
        <th></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><%# Eval("RecodedVariableValueMember") %></td>
            <td><%# Eval("DisplayName") %></td>
            <td><%# GetRecodedVariableValueElementSummary((CymeVik.Business.DataSets.RecodedVariableValue)Container.DataItem) %></td>
            <td><stxButton:DeleteButton ID="DeleteButton" runat="server" OnClick="DeleteButton_Click" /></td>
        </tr>
    </ItemTemplate>
</lv:RecodedVariableValueListView>
