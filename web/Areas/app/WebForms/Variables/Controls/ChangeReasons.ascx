<%@ Control Language="C#" Inherits="Variables_Controls_ChangeReasons" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:ChangedValueListView ID="ListView" runat="server" DataSource='<%# Entity %>'>
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, DataEntryPrompt.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Value.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, ChangeReason.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><%# Eval("DataEntryPrompt") %></td>
            <td><%# Eval("OriginalValue") %> / <%# Eval("Value") %></td>
            <td><stxInput:TextBox ID="ChangeReason" runat="server" ItemData='<%# Eval("VariableId") %>' Text='<%# Eval("ChangeReason") %>' OnTextChanged="ChangeReason_TextChanged" /></td>
        </tr>
    </ItemTemplate>
</lv:ChangedValueListView>
