<%@ Control Language="C#" Inherits="Account_Controls_Preferences" %>
<%@ Register TagPrefix="stxStandard" Namespace="CymeVik.Web.UI.Controls.Standard" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, PageResolution.Text %>" /></td>
        <td><asp:DropDownList ID="PageResolution" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Language.Text %>" /></td>
        <td><asp:DropDownList ID="Language" runat="server" /></td>
    </tr>
    <tr>
        <td><stxStandard:Label ID="Label1" runat="server" ResourceKey="DateFormat" /></td>
        <td><asp:DropDownList ID="DateFormat" runat="server" Enabled="<%# AllowDateFormatPreference %>" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, NumberOfItemsPerPage.Text %>" /></td>
        <td><stxInput:TextBox ID="NumberOfItemsPerPage" runat="server" Text='<%# UserPreference.NumberOfItemsPerPage %>' /></td>
    </tr>
    <tr>
        <td></td>
        <td><asp:CheckBox ID="ShowWelcomePage" runat="server" Checked='<%# UserPreference.ShowWelcomeScreen %>' /></td>
    </tr>
</table>
