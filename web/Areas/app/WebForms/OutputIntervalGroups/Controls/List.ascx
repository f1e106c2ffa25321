<%@ Control Language="C#" Inherits="OutputIntervalGroups_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<stxInput:TextBox ID="SearchText" runat="server" />
<asp:Button runat="server" Text="<%$ Resources:Labels, Search.Text %>" OnClick="SubmitButton_Click" />
<lv:OutputIntervalGroupListView ID="ListView" runat="server" DataKeyNames="OutputIntervalGroupId">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th>
        <th></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><%# HighlightSearchResults((string)Eval("IntervalGroupName")) %></td>
            <td>
                <stxButton:CopyButton ID="CopyButton" runat="server" CommandName="CopyItem" />
                <stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" />
            </td>
        </tr>
    </ItemTemplate>
</lv:OutputIntervalGroupListView>
