<%@ Control Language="C#" Inherits="VariableGroups_Controls_Attributes" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><stxInput:TextBox ID="NameText" runat="server" Text='<%# Entity.VariableGroupName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
        <td><stxInput:TextArea ID="DescriptionText" runat="server" Text='<%# Entity.Description %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayOrder.Text %>" /></td>
        <td><stxInput:TextBox ID="DisplayOrderText" runat="server" Text='<%# Entity.DisplayOrder %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Active.Text %>" /></td>
        <td><asp:CheckBox ID="ActiveCheckBox" runat="server" Checked='<%# Entity.IsActive %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AllowOtherProjectsToCopy.Text %>" /></td>
        <td><asp:CheckBox ID="AllowOtherProjectsToCopyCheckBox" runat="server" Checked='<%# Entity.AllowOtherProjectsToCopy %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AllowSubjectsToEnterData.Text %>" /></td>
        <td><asp:CheckBox ID="AllowSubjectsToEnterDataCheckBox" runat="server" Checked='<%# Entity.AllowSubjectsToEnterData %>' Visible='<%# ShowAllowSubjectsToEnterDataCheckBox %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AllowDoubleDataEntry.Text %>" /></td>
        <td>
            <asp:CheckBox ID="AllowDoubleDataEntryCheckBox" runat="server" Checked='<%# Entity.AllowDoubleDataEntry %>' />
            <asp:LinkButton runat="server" Text="<%$ Resources:Labels, AllowDoubleDataEntry.Text %>" OnClick="FlagAllVariablesForDoubleDataEntryButton_Click" />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, RequireElectronicSignature.Text %>" /></td>
        <td><asp:CheckBox ID="RequireElectronicSignatureCheckBox" runat="server" Checked='<%# Entity.IsElectronicSignatureRequired %>' /></td>
    </tr>
</table>
