<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/PopupPage.Master" Inherits="VariableGroups_VariableExpressionTool" %>
<asp:Content ContentPlaceHolderID="MC" runat="server"></asp:Content>
