<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Tables_Update" %>
<%@ Register TagPrefix="tables" TagName="Attributes" Src="~/Areas/app/WebForms/Tables/Controls/Attributes.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, tables.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <tables:Attributes ID="Attributes" runat="server" OnGetData="Attributes_GetData" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
