<%@ Control Language="C#" Inherits="MedicationClasses_Controls_Selector" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:MedicationClassListView ID="ListView" runat="server" DataKeyNames="MedicationClassId">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><asp:CheckBox ID="IsSelected" runat="server" Checked='<%# Container.Item.IsSelected %>' /></td>
            <td><%# Container.Item.MedicationClassName %></td>
        </tr>
    </ItemTemplate>
</lv:MedicationClassListView>
