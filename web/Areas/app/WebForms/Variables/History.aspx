<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/PopupPage.Master" Inherits="Variables_History" %>
<%@ Register TagPrefix="variables" TagName="InformationAttributes" Src="~/Areas/app/WebForms/Variables/Controls/InformationAttributes.ascx" %>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:PlaceHolder runat="server" Visible='<%# CanDisplayPage && Entity != null %>'>
        <variables:InformationAttributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" OnGetProjectValue="Attributes_GetProjectValue" />
        <asp:Repeater runat="server" DataSource='<%# AuditLogDataSet == null ? null : AuditLogDataSet.VariableAuditLog %>'>
            <HeaderTemplate><table><tr><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Action.Text %>" /></th><th></th><th></th></tr></HeaderTemplate>
            <ItemTemplate><tr><td><%# GetActionName(Eval("ActionTaken") as string) %></td><td><%# Eval("OldValue") %></td><td><%# Eval("NewValue") %></td></tr></ItemTemplate>
            <FooterTemplate></table></FooterTemplate>
        </asp:Repeater>
    </asp:PlaceHolder>
</asp:Content>
