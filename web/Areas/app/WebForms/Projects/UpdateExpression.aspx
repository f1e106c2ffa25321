<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Projects_UpdateExpression" %>
<%@ Register TagPrefix="projects" TagName="Expression" Src="~/Areas/app/WebForms/Projects/Controls/Expression.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, projects.updateexpression.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarImageButton ID="SaveAndReturnButton" runat="server" ResourceKey="SaveAndReturn" OnClick="SaveAndReturnButton_Click" />
    <stxToolbar:ToolbarImageButton ID="SaveAndContinueButton" runat="server" ResourceKey="SaveAndContinue" OnClick="SaveAndContinueButton_Click" />
    <stxToolbar:CancelButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:ValidationSummary runat="server" />
    <div id="ExpressionWarning" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Labels, ProjectSubjectExpressionSubjectsAtDifferentVersions.Text %>" /></div>
    <projects:Expression ID="Expression" runat="server" OnGetData="GetEntity" />
    <asp:UpdatePanel ID="ConfirmStatusChangeUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Panel ID="ConfirmStatusChangePanel" runat="server" Visible="false">
                <p><asp:Literal runat="server" Text="<%$ Resources:Labels, ConfirmSubjectStatusChange.Text %>" /></p>
                <p><asp:Literal runat="server" Text="<%$ Resources:Labels, SetToUnknownYesNoQuestion.Text %>" /></p>
                <stxInput:RadioButtonList ID="SetToUnknownRadioList" runat="server" ListResourceKey="YesNo" />
                <asp:LinkButton ID="PersistButton" runat="server" Text="<%$ Resources:Labels, Save.Text %>" OnClick="PersistButton_Click" />
                <asp:LinkButton ID="DialogCancelButton" runat="server" Text="<%$ Resources:Labels, Cancel.Text %>" OnClick="DialogCancelButton_Click" />
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
