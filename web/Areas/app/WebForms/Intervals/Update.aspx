<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Intervals_Update" %>
<%@ Register TagPrefix="intervals" TagName="Attributes" Src="~/Areas/app/WebForms/Intervals/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="intervals" TagName="VariableGroupSelector" Src="~/Areas/app/WebForms/Intervals/Controls/VariableGroupSelector.ascx" %>
<%@ Register TagPrefix="intervals" TagName="IntervalVariableSettings" Src="~/Areas/app/WebForms/Intervals/Controls/IntervalVariableSettings.ascx" %>
<%@ Register TagPrefix="intervals" TagName="Reconciliation" Src="~/Areas/app/WebForms/Intervals/Controls/Reconciliation.ascx" %>
<%@ Register TagPrefix="intervals" TagName="PortalOptions" Src="~/Areas/app/WebForms/Intervals/Controls/PortalOptions.ascx" %>
<%@ Register TagPrefix="intervals" TagName="IntervalExpression" Src="~/Areas/app/WebForms/Intervals/Controls/IntervalExpression.ascx" %>
<%@ Register TagPrefix="intervals" TagName="ScreeningExpression" Src="~/Areas/app/WebForms/Intervals/Controls/ScreeningExpression.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, intervals.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarImageButton ID="SaveAndReturnButton" runat="server" ResourceKey="SaveAndReturn" OnClick="SaveAndReturn_Click" />
    <stxToolbar:ToolbarImageButton ID="SaveAndContinueButton" runat="server" ResourceKey="SaveAndContinue" OnClick="SaveAndContinue_Click" />
    <stxToolbar:RefreshButton ID="RefreshButton" runat="server" OnClick="RefreshButton_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="AttributesButton" runat="server" ResourceKey="IntervalAttributes" ControlID="AttributesList" />
        <stxButton:ActivationButton ID="IntervalVariableGroupsButton" runat="server" ResourceKey="IntervalVariableGroups" ControlID="VariableGroupSelector" />
        <stxButton:ActivationButton ID="IntervalVariableSettingsButton" runat="server" ControlID="IntervalVariableSettings" />
        <stxButton:ActivationButton ID="ReconciliationButton" runat="server" ControlID="ReconciliationConfig" />
        <stxButton:ActivationButton ID="IntervalPortalOptions" runat="server" ControlID="PortalOptions" />
        <stxButton:ActivationButton ID="IntervalExpressionButton" runat="server" ResourceKey="IntervalExpression" ControlID="IntervalExpressionControl" />
        <stxButton:ActivationButton ID="ScreeningExpressionButton" runat="server" ResourceKey="ScreeningExpression" ControlID="ScreeningExpressionControl" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <intervals:Attributes ID="AttributesList" runat="server" OnGetData="GetEntity" />
            <intervals:VariableGroupSelector ID="VariableGroupSelector" runat="server" OnGetData="GetEntity" />
            <intervals:IntervalVariableSettings ID="IntervalVariableSettings" runat="server" OnGetData="GetEntity" />
            <intervals:Reconciliation ID="ReconciliationConfig" runat="server" OnGetData="GetEntity" />
            <intervals:PortalOptions ID="PortalOptions" runat="server" OnGetData="GetEntity" />
            <intervals:IntervalExpression ID="IntervalExpressionControl" runat="server" OnGetData="GetEntity" />
            <intervals:ScreeningExpression ID="ScreeningExpressionControl" runat="server" OnGetData="GetEntity" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
    <asp:UpdatePanel ID="ConfirmStatusChangeUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Panel ID="ConfirmStatusChangePanel" runat="server" Visible="false">
                <p><asp:Literal runat="server" Text="<%$ Resources:Labels, ConfirmSubjectStatusChange.Text %>" /></p>
                <p><asp:Literal runat="server" Text="<%$ Resources:Labels, SetToUnknownYesNoQuestion.Text %>" /></p>
                <stxInput:RadioButtonList ID="SetToUnknownRadioList" runat="server" ListResourceKey="YesNo" />
                <asp:LinkButton ID="ConfirmStatusChangeButton" runat="server" Text="<%$ Resources:Labels, Save.Text %>" OnClick="ConfirmStatusChangeButton_Click" />
                <asp:LinkButton ID="ConfirmStatusChangeCancelButton" runat="server" Text="<%$ Resources:Labels, Cancel.Text %>" OnClick="ConfirmStatusChangeCancelButton_Click" />
                <asp:LinkButton ID="DialogCancelButton" runat="server" Text="<%$ Resources:Labels, Close.Text %>" OnClick="DialogCancelButton_Click" />
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
