<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/PopupPage.Master" Inherits="Tests_DialogTestDialog" %>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:UpdatePanel ID="UpdatePanel" runat="server">
        <ContentTemplate>
            <%= Value %>
            <asp:TextBox ID="TextBox" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
