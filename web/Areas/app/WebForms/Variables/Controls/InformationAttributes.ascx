<%@ Control Language="C#" Inherits="Variables_Controls_InformationAttributes" %>
<%@ Register TagPrefix="stxStd" Namespace="CymeVik.Web.UI.Controls.Standard" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><%# Server.HtmlEncode(Entity.VariableName) %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Code.Text %>" /></td>
        <td><%# Server.HtmlEncode(Entity.Code) %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, VariableGroup.Text %>" /></td>
        <td><%# Server.HtmlEncode(VariableGroupName) %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
        <td><%# Server.HtmlEncode(Entity.Description) %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Exportable.Text %>" /></td>
        <td><stxStd:YesNoLabel ID="YesNoLabel1" runat="server" Value='<%# IsExportable %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Active.Text %>" /></td>
        <td><stxStd:YesNoLabel ID="YesNoLabel2" runat="server" Value='<%# Entity.IsActive %>' /></td>
    </tr>
</table>
