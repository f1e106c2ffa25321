<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/SubjectDataEntry.Master" Inherits="SubjectHome_ChangePassword" %>
<%@ Register TagPrefix="subjectHome" TagName="ChangePassword" Src="~/Areas/app/WebForms/SubjectHome/Controls/ChangePassword.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, subjecthome.changepassword.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxInput:ValidationSummary runat="server" />
    <subjectHome:ChangePassword runat="server" OnGetData="GetEntity" />
    <stxButton:Button runat="server" ResourceKey="Save" OnClick="Save_Click" />
    <stxButton:Button ID="CancelButton" runat="server" ResourceKey="Cancel" CausesValidation="false" OnClick="CancelButton_Click" />
</asp:Content>
