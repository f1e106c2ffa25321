<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Projects_Update" %>
<%@ Register TagPrefix="projects" TagName="Attributes" Src="~/Areas/app/WebForms/Projects/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="projects" TagName="IdentifyingSubjects" Src="~/Areas/app/WebForms/Projects/Controls/IdentifyingSubjects.ascx" %>
<%@ Register TagPrefix="projects" TagName="Features" Src="~/Areas/app/WebForms/Projects/Controls/Features.ascx" %>
<%@ Register TagPrefix="projects" TagName="Code" Src="~/Areas/app/WebForms/Projects/Controls/Code.ascx" %>
<%@ Register TagPrefix="projects" TagName="ThemeCss" Src="~/Areas/app/WebForms/Projects/Controls/ThemeCss.ascx" %>
<%@ Register TagPrefix="projects" TagName="NotificationEmail" Src="~/Areas/app/WebForms/Projects/Controls/NotificationEmail.ascx" %>
<%@ Register TagPrefix="projects" TagName="WelcomeEmail" Src="~/Areas/app/WebForms/Projects/Controls/WelcomeEmail.ascx" %>
<%@ Reference Control="~/Areas/app/WebForms/Projects/Controls/CssCode.ascx" %>
<%@ Reference Control="~/Areas/app/WebForms/Projects/Controls/JavaScriptCode.ascx" %>
<%@ Reference Control="~/Areas/app/WebForms/Projects/Controls/EmailTemplateList.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, projects.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton runat="server" OnNavigate="SaveAndReturnButton_Navigate" />
    <stxToolbar:SaveAndContinueButton runat="server" />
    <stxToolbar:CancelButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:ValidationSummary runat="server" />
    <stx:NavigationPanel runat="server">
        <stxButton:ActivationButton runat="server" ResourceKey="ProjectAttributes" ControlID="Attributes" />
        <stxButton:ActivationButton runat="server" ResourceKey="IdentifyingSubjects" ControlID="IdentifyingSubjects" />
        <stxButton:ActivationButton runat="server" ResourceKey="ProjectFeatures" ControlID="Features" />
        <stxButton:ActivationButton runat="server" ResourceKey="ProjectGlobalCode" ControlID="Code" />
        <stxButton:ActivationButton runat="server" ResourceType="Label" ResourceKey="ThemeCss" ControlID="ThemeCss" />
        <stxButton:ActivationButton runat="server" ResourceKey="NotificationEmailTemplate" ControlID="NotificationEmailTemplate" Visible='<%# Entity.SubjectAccessible %>' />
        <stxButton:ActivationButton runat="server" ResourceKey="WelcomeEmailTemplate" ControlID="WelcomeEmailTemplate" Visible='<%# Entity.SubjectAccessible %>' />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server" ActivatedPanelPreferenceId="Current.SelectedPanel">
        <ContentTemplate>
            <projects:Attributes ID="Attributes" runat="server" OnGetData="GetEntity" />
            <projects:IdentifyingSubjects ID="IdentifyingSubjects" runat="server" OnGetData="GetEntity" />
            <projects:Features ID="Features" runat="server" OnGetData="GetEntity" />
            <projects:Code ID="Code" runat="server" OnGetData="GetEntity" />
            <projects:ThemeCss ID="ThemeCss" runat="server" OnGetData="GetEntity" />
            <projects:NotificationEmail ID="NotificationEmailTemplate" runat="server" OnGetData="GetEntity" />
            <projects:WelcomeEmail ID="WelcomeEmailTemplate" runat="server" OnGetData="GetEntity" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
