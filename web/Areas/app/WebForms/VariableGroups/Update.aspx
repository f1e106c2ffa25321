<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="CymeVik.Web.Services.Areas.app.WebForms.VariableGroups.Update" %>
<%@ Register TagPrefix="variableGroups" TagName="Versioner" Src="~/Areas/app/WebForms/VariableGroups/Controls/Versioner.ascx" %>
<%@ Register TagPrefix="variableGroups" TagName="Attributes" Src="~/Areas/app/WebForms/VariableGroups/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="variableGroups" TagName="Dependencies" Src="~/Areas/app/WebForms/VariableGroups/Controls/Dependencies.ascx" %>
<%@ Register TagPrefix="variableGroups" TagName="Layout" Src="~/Areas/app/WebForms/VariableGroups/Controls/Layout.ascx" %>
<%@ Register TagPrefix="variableGroups" TagName="Preview" Src="~/Areas/app/WebForms/VariableGroups/Controls/Preview.ascx" %>
<%@ Register TagPrefix="variables" TagName="List" Src="~/Areas/app/WebForms/Variables/Control/List.ascx" %>
<%@ Register TagPrefix="variables" TagName="Update" Src="~/Areas/app/WebForms/Variables/Controls/Update.ascx" %>
<%@ Register TagPrefix="variables" TagName="CopyVariables" Src="~/Areas/app/WebForms/Variables/Controls/CopyVariables.ascx" %>
<%@ Reference Control="~/Areas/app/WebForms/VariableGroups/Controls/SignChangeReason.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, variablegroups.update.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarImageButton ID="SaveAndReturnButton" runat="server" ResourceKey="SaveAndReturn" OnClick="SaveAndReturn_Click" />
    <stxToolbar:ToolbarImageButton ID="SaveAndContinueButton" runat="server" ResourceKey="SaveAndContinue" OnClick="SaveAndContinue_Click" />
    <stxToolbar:RefreshButton ID="RefreshButton" runat="server" OnClick="RefreshButton_Click" />
    <stxToolbar:ToolbarImageButton ID="QuickEditButton" runat="server" ResourceKey="QuickEdit" />
    <stxToolbar:ToolbarImageButton ID="VariableExpressionToolButton" runat="server" ResourceKey="VariableExpressionTool" />
    <stxToolbar:RefreshButton ID="RefreshFromServerButton" runat="server" OnClick="RefreshFromServerButton_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:UpdatePanel ID="EntitySummaryUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <%# Server.HtmlEncode(Entity.VariableGroupName) %>
        </ContentTemplate>
    </asp:UpdatePanel>
    <variableGroups:Versioner ID="Versioner" runat="server" OnGetData="GetEntity" OnItemCommand="Versioner_ItemCommand" />
    <stx:NavigationPanel ID="NavigationPanel" runat="server">
        <stxButton:ActivationButton ID="AttributesButton" runat="server" ResourceKey="VariableGroupAttributes" ControlID="Attributes" />
        <stxButton:ActivationButton ID="VariableListButton" runat="server" ResourceKey="VariableList" ControlID="VariableList" />
        <stxButton:ActivationButton ID="CopyVariablesButton" runat="server" ResourceKey="CopyVariables" ControlID="CopyVariables" Visible="<%# !IsUniversalVariableGroup %>" />
        <stxButton:ActivationButton ID="LayoutButton" runat="server" ResourceKey="VariableGroupLayout" ControlID="Layout" />
        <stxButton:ActivationButton ID="DependenciesButton" runat="server" ResourceKey="VariableGroupDependencies" ControlID="Dependencies" />
        <stxButton:ActivationButton ID="PreviewButton" runat="server" ResourceKey="VariableGroupPreview" ControlID="Preview" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <variableGroups:Attributes ID="Attributes" runat="server" OnGetData="GetEntity" />
            <variables:List ID="VariableList" runat="server" OnGetData="GetEntity" OnItemCommand="VariableList_ItemCommand" OnNewItem="VariableList_NewItem" OnCopy="VariableList_CopyItem" OnDelete="VariableList_DeleteItem" />
            <variables:CopyVariables ID="CopyVariables" runat="server" OnGetData="GetEntity" Visible="<%# !IsUniversalVariableGroup %>" />
            <variableGroups:Layout ID="Layout" runat="server" OnGetData="GetEntity" />
            <variableGroups:Dependencies ID="Dependencies" runat="server" OnGetData="GetEntity" />
            <variableGroups:Preview ID="Preview" runat="server" OnGetData="GetEntity" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
    <asp:UpdatePanel ID="VariableUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <variables:Update ID="VariableUpdate" runat="server" Visible="false" OnGetData="VariableUpdate_GetData" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="ConfirmStatusChangeUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Panel ID="ConfirmStatusChangePanel" runat="server" Visible="false">
                <p><asp:Literal runat="server" Text="<%$ Resources:Labels, ConfirmSubjectStatusChange.Text %>" /></p>
                <p><asp:Literal runat="server" Text="<%$ Resources:Labels, SetToUnknownYesNoQuestion.Text %>" /></p>
                <stxInput:RadioButtonList ID="SetToUnknownRadioList" runat="server" ListResourceKey="YesNo" />
                <asp:Literal runat="server" Text="<%$ Resources:Labels, ChangeReason.Text %>" />
                <stxInput:TextArea ID="ConfirmStatusChangeDialogChangeReason" runat="server" />
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="ChangeReasonUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Panel ID="ChangeReasonPanel" runat="server" Visible="false">
                <asp:Literal runat="server" Text="<%$ Resources:Labels, ChangeReason.Text %>" />
                <stxInput:TextArea ID="ChangeReason" runat="server" />
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:LinkButton ID="UpdateVariableButton" runat="server" Text="<%$ Resources:Labels, Update.Text %>" OnClick="UpdateVariableButton_Click" />
    <asp:LinkButton ID="ConfirmStatusChangeButton" runat="server" Text="<%$ Resources:Labels, Save.Text %>" OnClick="ConfirmStatusChangeButton_Click" />
    <asp:LinkButton ID="DialogCancelButton" runat="server" Text="<%$ Resources:Labels, Cancel.Text %>" OnClick="DialogCancelButton_Click" />
</asp:Content>
