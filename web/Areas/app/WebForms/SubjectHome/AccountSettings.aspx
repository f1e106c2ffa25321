<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/SubjectDataEntry.Master" Inherits="SubjectHome_AccountSettings" %>
<%@ Register TagPrefix="subjectHome" TagName="AccountSettings" Src="~/Areas/app/WebForms/SubjectHome/Controls/AccountSettings.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, subjecthome.accountsettings.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxInput:ValidationSummary runat="server" />
    <subjectHome:AccountSettings ID="Settings" runat="server" OnGetData="GetEntity" />
    <stxButton:Button runat="server" ResourceKey="Save" OnClick="Save_Click" />
    <stxButton:Button runat="server" ResourceKey="Cancel" CausesValidation="false" OnClick="Cancel_Click" />
</asp:Content>
