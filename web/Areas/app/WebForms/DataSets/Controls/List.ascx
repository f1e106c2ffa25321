<%@ Control Language="C#" Inherits="DataSets_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<stxButton:NewButton runat="server" OnClick="NewDataSetButton_Click" />
<stxInput:TextBox ID="SearchText" runat="server" />
<stxButton:Button runat="server" ResourceKey="Submit" OnClick="SubmitButton_Click" />
<lv:DataSetListView ID="ListView" runat="server" DataKeyNames="DataSetId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td>
                <stxButton:CopyButton ID="CopyButton" runat="server" CommandName="CopyItem" />
                <stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" />
            </td>
            <td><%# Eval("DataSetName") %></td>
            <td><%# Eval("Description") %></td>
        </tr>
    </ItemTemplate>
</lv:DataSetListView>
