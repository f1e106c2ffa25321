<%@ Control Language="C#" Inherits="CalculatedVariables_Controls_PickLists" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<%@ Import Namespace="CymeVik.Business.Variables" %>
<asp:UpdatePanel ID="PickListElementUpdatePanel" runat="server">
    <ContentTemplate>
        <div class="toolbar">
            <stxButton:NewButton ID="NewPickListElementButton" runat="server" OnClick="NewPickListElement_Click" />
        </div>
        <lv:IPickListElementListView ID="ListView" runat="server" DataKeyNames="PickListElementId">
            <HeaderTemplate>
                <th><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayOrderListHeader.Text %>" /></th>
                <th><asp:Literal runat="server" Text="<%$ Resources:Labels, VariablePickListElementValue.Text %>" /></th>
                <th><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayName.Text %>" /></th>
                <th><asp:Literal runat="server" Text="<%$ Resources:Labels, IsMissingValue.Text %>" /></th>
                <th></th>
            </HeaderTemplate>
            <ItemTemplate>
                <tr>
                    <td><stxInput:TextBox ID="DisplayOrder" runat="server" Text='<%# ((IPickListElement)Container.DataItem).DisplayOrder %>' /></td>
                    <td><stxInput:TextBox ID="PickListElementValue" runat="server" Text='<%# ((IPickListElement)Container.DataItem).PickListElementValue %>' /></td>
                    <td><stxInput:TextBox ID="DisplayName" runat="server" Text='<%# ((IPickListElement)Container.DataItem).DisplayName %>' /></td>
                    <td><asp:CheckBox ID="IsMissingValue" runat="server" Checked='<%# ((IPickListElement)Container.DataItem).IsMissingValue %>' /></td>
                    <td><stxButton:DeleteButton runat="server" CommandName="DeleteItem" /></td>
                </tr>
            </ItemTemplate>
        </lv:IPickListElementListView>
    </ContentTemplate>
</asp:UpdatePanel>
