<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/PopupPage.Master" Inherits="Variables_EnterChangeReasons" %>
<%@ Register TagPrefix="variables" TagName="ChangeReasons" Src="~/Areas/app/WebForms/Variables/Controls/ChangeReasons.ascx" %>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:UpdatePanel ID="ChangeReasonsUpdatePanel" runat="server">
        <ContentTemplate>
            <variables:ChangeReasons ID="ChangeReasons" runat="server" OnGetData="ChangeReasons_GetData" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
