<%@ Control Language="C#" Inherits="DataSets_Controls_VariableList" %>
<%@ Register TagPrefix="lvs" Namespace="CymeVik.Web.UI.Controls.ListViews" Assembly="CymeVik.Web.UI" %>
<lvs:DataSetOutputVariableListView ID="ListView" runat="server" DataKeyNames="DataSetOutputVariableId" OnItemCommand="ListView_ItemCommand">
    <HeaderTemplate>
        <th></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayOrderListHeader.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, DataExportName.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, IncludeMissingValuesListHeader.Text %>" /></th>
        <th></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td>
                <stxButton:CopyButton runat="server" CommandName="CopyItem" />
                <stxButton:DeleteButton runat="server" CommandName="DeleteItem" />
            </td>
            <td><stxInput:TextBox ID="DisplayOrderText" runat="server" Text='<%# Eval("DisplayOrder") %>' /></td>
            <td><%# Eval("DisplayName") %></td>
            <td><%# Eval("Code") %></td>
            <td><asp:CheckBox ID="IncludeMissingValuesCheckBox" runat="server" AutoPostBack="true" Checked='<%# Eval("IncludeMissingValues") %>' Enabled='<%# EnableMissingValuesCheckbox(Container.Item) %>' OnCheckedChanged="IncludeMissingValuesCheckBox_CheckedChanged" /></td>
            <td><%# GetErrorMessageIfNotValid(Container.Item) %></td>
        </tr>
    </ItemTemplate>
</lvs:DataSetOutputVariableListView>
