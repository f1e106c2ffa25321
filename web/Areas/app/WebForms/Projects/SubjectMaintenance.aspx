<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Projects_SubjectMaintenance" %>
<%@ Register TagPrefix="encounters" TagName="MaintenanceList" Src="~/Areas/app/WebForms/Encounters/Controls/MaintenanceList.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, projects.subjectmaintenance.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:BackButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:ValidationSummary runat="server" />
    <table>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ChangeReason.Text %>" /></td>
            <td><stxInput:TextArea ID="ChangeReasonText" runat="server" /></td>
        </tr>
        <tr>
            <td></td>
            <td>
                <stxButton:Button runat="server" ResourceType="Entity" ResourceKey="RemoveFromProject" OnClick="RemoveFromProjectButton_Click" />
                <stxButton:Button runat="server" ResourceType="ToolbarButton" ResourceKey="UnRandomizeSubject" Visible='<%# CanUnrandomize %>' OnClick="UnrandomizeButton_Click" />
            </td>
        </tr>
    </table>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <encounters:MaintenanceList ID="EncounterList" runat="server" OnGetData="EncounterList_GetData" OnDelete="EncounterList_DeleteItem" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
