<%@ Control Language="C#" Inherits="Reports_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:IDescriptiveEntityListView ID="ListView" runat="server" DataKeyNames="EntityId">
    <HeaderTemplate><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><asp:HyperLink runat="server" NavigateUrl='<%# GetUrlCreator(Container.Item).Create() %>' Text='<%# Eval("Name") %>' /></td>
            <td><%# Eval("Description") %></td>
        </tr>
    </ItemTemplate>
</lv:IDescriptiveEntityListView>
