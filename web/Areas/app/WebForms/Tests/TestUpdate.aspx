<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Tests_TestUpdate" %>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarImageButton ID="SaveAndContinueButton" runat="server" ResourceKey="SaveAndContinue" OnClick="SaveAndContinue_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:Label ID="Result" runat="server" />
</asp:Content>
