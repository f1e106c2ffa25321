<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Tests_DialogTest" %>
<%@ Register TagPrefix="tests" TagName="DialogTestControl" Src="~/Areas/app/WebForms/Tests/Controls/DialogTestControl.ascx" %>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <tests:DialogTestControl runat="server" />
</asp:Content>
