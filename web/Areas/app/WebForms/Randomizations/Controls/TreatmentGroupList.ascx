<%@ Control Language="C#" Inherits="Randomizations_Controls_TreatmentGroupList" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<stxButton:NewButton ID="NewButton" runat="server" EntityResourceKey="TreatmentGroup" OnClick="NewButton_Click" />
<lv:TreatmentGroupListView ID="ListView" runat="server" DataKeyNames="TreatmentGroupId">
    <HeaderTemplate>
        <th></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, TreatmentCode.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayName.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, TreatmentName.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Weight.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxButton:DeleteButton ID="DeleteButton" runat="server" OnClick="DeleteButton_Click" /></td>
            <td><stxInput:TextBox ID="TreatmentCode" runat="server" Text='<%# Container.Item.TreatmentCode %>' /></td>
            <td><stxInput:TextBox ID="DisplayName" runat="server" Text='<%# Container.Item.DisplayName %>' /></td>
            <td><stxInput:TextBox ID="TreatmentName" runat="server" Text='<%# Container.Item.TreatmentName %>' /></td>
            <td><stxInput:TextBox ID="TreatmentWeight" runat="server" Text='<%# Container.Item.TreatmentWeight %>' /></td>
        </tr>
    </ItemTemplate>
</lv:TreatmentGroupListView>
