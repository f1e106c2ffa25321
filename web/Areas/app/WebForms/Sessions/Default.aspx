<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Sessions_Default" %>
<%@ Register TagPrefix="sessions" TagName="List" Src="~/Areas/app/WebForms/Sessions/Controls/List.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Entities, SessionList.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton runat="server" ResourceKey="SessionList" ControlID="SessionList" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <sessions:List ID="SessionList" runat="server" OnGetData="SessionList_GetData" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
