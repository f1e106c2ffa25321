<%@ Control Language="C#" Inherits="Filters_Controls_Attributes" %>
<%@ Register TagPrefix="filters" TagName="AliasList" Src="~/Areas/app/WebForms/Filters/Controls/AliasList.ascx" %>
<%@ Register TagPrefix="stxVal" Namespace="CymeVik.Web.UI.Controls.Validators" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></td>
        <td><stxInput:TextBox ID="Name" runat="server" Text='<%# Entity.FilterName %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, OutputIntervalGroup.Text %>" /></td>
        <td><%# Entity.IntervalGroupName %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Description.Text %>" /></td>
        <td><stxInput:TextArea ID="Description" runat="server" Text='<%# Entity.Description %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Expression.Text %>" /></td>
        <td>
            <stxInput:TextArea ID="RawWhereClause" runat="server" Text='<%# Entity.RawWhereClause %>' />
            <stxVal:ServerSideValidator ID="ExpressionValidator" runat="server" ControlToValidate="RawWhereClause" OnValidateControl="ExpressionValidator_ValidateControl" />
        </td>
    </tr>
</table>
<filters:AliasList ID="AliasList" runat="server" OnGetData="AliasList_GetData" OnDelete="AliasList_DeleteItem" />
