<%@ Control Language="C#" Inherits="Filters_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<asp:DropDownList ID="OutputIntervalGroupDrop" runat="server" />
<asp:LinkButton ID="RedirectToNewPageButton" runat="server" Text="<%$ Resources:Labels, New.Text %>" OnClick="RedirectToNewPageButton_Click" />
<stxInput:TextBox ID="SearchText" runat="server" />
<stxButton:Button runat="server" ResourceKey="Submit" OnClick="SubmitButton_Click" />
<lv:FilterListView ID="ListView" runat="server" DataKeyNames="FilterId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, OutputIntervalGroup.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Expression.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td>
                <stxButton:CopyButton ID="CopyButton" runat="server" CommandName="CopyItem" />
                <stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" />
            </td>
            <td><%# Eval("FilterName") %></td>
            <td><%# Eval("IntervalGroupName") %></td>
            <td><%# Eval("DisplayWhereClause") %></td>
        </tr>
    </ItemTemplate>
</lv:FilterListView>
