<%@ Control Language="C#" Inherits="Variables_Controls_MissingValues" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<asp:UpdatePanel ID="MissingValuesUpdatePanel" runat="server">
    <ContentTemplate>
        <div class="toolbar">
            <stxButton:NewButton ID="NewMissingValueButton" runat="server" OnClick="NewMissingValue_Click" />
        </div>
        <lv:VariableMissingValueListView ID="ListView" runat="server" DataKeyNames="VariableMissingValueId" OnItemCommand="ListView_ItemCommand">
            <HeaderTemplate>
                <th><asp:Literal runat="server" Text="<%$ Resources:Labels, MissingValueBegin.Text %>" /></th>
                <th><asp:Literal runat="server" Text="<%$ Resources:Labels, MissingValueEnd.Text %>" /></th>
                <th><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayName.Text %>" /></th>
                <th></th>
            </HeaderTemplate>
            <ItemTemplate>
                <tr>
                    <td><stxInput:TextBox ID="BeginValueText" runat="server" Text='<%# Eval("MissingValueBegin") %>' /></td>
                    <td><stxInput:TextBox ID="EndValueText" runat="server" Text='<%# Eval("MissingValueEnd") %>' /></td>
                    <td><stxInput:TextBox ID="DisplayNameText" runat="server" Text='<%# Eval("DisplayName") %>' /></td>
                    <td><stxButton:DeleteButton runat="server" CommandName="DeleteItem" /></td>
                </tr>
            </ItemTemplate>
        </lv:VariableMissingValueListView>
    </ContentTemplate>
</asp:UpdatePanel>
