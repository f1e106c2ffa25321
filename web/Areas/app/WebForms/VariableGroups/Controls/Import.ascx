<%@ Control Language="C#" Inherits="VariableGroups_Controls_Import" %>
<asp:UpdatePanel ID="UpdatePanel" runat="server" UpdateMode="Conditional">
    <ContentTemplate>
        <table>
            <tr>
                <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ImportType.Text %>" /></td>
                <td>
                    <asp:RadioButtonList ID="ImportType" runat="server" OnSelectedIndexChanged="ImportType_SelectedIndexChanged">
                        <asp:ListItem Value="0" Selected="True" Text="<%$ Resources:Labels, ImportFile.Text %>" />
                        <asp:ListItem Value="1" Enabled="false" Text="<%$ Resources:Entities, Copy.Text %>" />
                    </asp:RadioButtonList>
                </td>
            </tr>
            <tr>
                <td><asp:Literal runat="server" Text="<%$ Resources:Labels, File.Text %>" /></td>
                <td><asp:FileUpload ID="ImportFileUpload" runat="server" /></td>
            </tr>
            <tr id="ExistingVariableGroupRow" runat="server">
                <td><asp:Literal runat="server" Text="<%$ Resources:Labels, VariableGroup.Text %>" /></td>
                <td id="ExistingVariableGroupCell" runat="server" visible="false">
                    <asp:DropDownList ID="ProjectDrop" runat="server" DataSource='<%# Projects %>' DataTextField="ProjectName" DataValueField="ProjectId" OnSelectedIndexChanged="ProjectDrop_SelectedIndexChanged" />
                    <asp:DropDownList ID="VariableGroupDrop" runat="server" DataTextField="VariableGroupName" DataValueField="VariableGroupIdentity" />
                </td>
            </tr>
        </table>
    </ContentTemplate>
</asp:UpdatePanel>
