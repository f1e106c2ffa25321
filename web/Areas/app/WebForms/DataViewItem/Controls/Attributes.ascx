<%@ Control Language="C#" Inherits="DataViewItem_Controls_Attributes" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Variable.Text %>" /></td>
        <td><%# VariableName %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><stxInput:TextBox ID="Name" runat="server" Text='<%# Entity.DisplayName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
        <td><stxInput:TextArea ID="Description" runat="server" Text='<%# Entity.Description %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ColumnHeader.Text %>" /></td>
        <td><stxInput:TextBox ID="HeaderText" runat="server" Text='<%# Entity.Header %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, GroupByCategory.Text %>" /></td>
        <td><asp:CheckBox ID="GroupByCategoryCheckBox" runat="server" Checked='<%# Entity.GroupByOutputVariableList.Count > 0 %>' /></td>
    </tr>
    <tr id="CategoryToDisplayRow" runat="server">
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, CategoryToDisplayPickList.Text %>" /></td>
        <td><asp:DropDownList ID="CategoryToDisplayPickListDrop" runat="server" DataSource='<%# PickListElements %>' DataValueField="Name" DataTextField="Value" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AggregationMethod.Text %>" /></td>
        <td><asp:DropDownList ID="AggregationMethodDrop" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Template.Text %>" /></td>
        <td>
            <stxInput:TextBox ID="TemplateTextBox" runat="server" Text='<%# Entity.Template %>' />
            <asp:RequiredFieldValidator ID="TemplateTextBoxRequiredFieldValidator" runat="server" ControlToValidate="TemplateTextBox" Enabled="false" />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DecimalPoints.Text %>" /></td>
        <td><stxInput:TextBox ID="DecimalPoints" runat="server" Text='<%# Entity.DecimalPoints %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DecimalPointsStandardDeviation.Text %>" /></td>
        <td><stxInput:TextBox ID="DecimalPoints2" runat="server" Text='<%# Entity.DecimalPoints2 %>' /></td>
    </tr>
</table>
