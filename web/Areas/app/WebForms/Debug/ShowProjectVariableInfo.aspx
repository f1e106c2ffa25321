<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Debug_ShowProjectVariableInfo" %>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarProjectDrop ID="ToolbarProjectDrop" runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:Literal runat="server" Text="<%$ Resources:Labels, Variable.Text %>" />
    <asp:TextBox ID="VariableId" runat="server" />
    <asp:Button runat="server" Text="<%$ Resources:Labels, Submit.Text %>" OnClick="Submit_Click" />
    <asp:Repeater runat="server" DataSource="<%# FilteredVariableGroups %>">
        <ItemTemplate><div><%# Eval("VariableGroupId") %> <%# Eval("VariableGroupName") %></div></ItemTemplate>
    </asp:Repeater>
</asp:Content>
