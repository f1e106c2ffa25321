<%@ Control Language="C#" Inherits="Randomizations_Controls_Attributes" %>
<%@ Register TagPrefix="stxData" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, BlindingMethod.Text %>" /></td>
        <td><stxData:ResourceDrop ID="BlindingMethod" runat="server" ResourceKey="BlindingMethod" InitialSelectedValue="<%# ((int)Entity.BlindingMethod).ToString() %>" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, RandomizationIdFormat.Text %>" /></td>
        <td><stxInput:TextBox ID="RandomizationIdFormat" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, RandomNumberSeed.Text %>" /></td>
        <td><stxInput:TextBox ID="RandomNumberSeed" runat="server" Text='<%# Entity.RandomizationSeed %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, RandomizationMethod.Text %>" /></td>
        <td><stxData:ResourceDrop ID="RandomizationMethod" runat="server" ResourceKey="RandomizationMethod" AutoPostBack="true" InitialSelectedValue="<%# ((int)Entity.RandomizationMethod).ToString() %>" OnSelectedIndexChanged="RandomizationMethod_SelectedIndexChanged" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, BlockSize.Text %>" /></td>
        <td><stxInput:TextBox ID="BlockSize" runat="server" Required="true" Text='<%# Entity.BlockSizeList %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IsSiteSpecific.Text %>" /></td>
        <td><stxInput:CheckBox ID="IsSiteSpecific" runat="server" Checked='<%# Entity.IsSiteSpecific %>' /></td>
    </tr>
</table>
