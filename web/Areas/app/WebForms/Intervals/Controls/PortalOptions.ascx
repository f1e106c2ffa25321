<%@ Control Language="C#" Inherits="Intervals_Controls_PortalOptions" %>
<%@ Register TagPrefix="stxEditor" Namespace="CymeVik.Web.UI.Controls.Input" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IncludeInFollowupSchedule.Text %>" /></td>
        <td><asp:CheckBox ID="IncludeInFollowupSchedule" runat="server" Checked='<%# Entity.IncludeInFollowupSchedule %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EncounterViewHours.Text %>" /></td>
        <td>
            <stxInput:RadioButtonList ID="EncounterViewRule" runat="server" ListResourceKey="SubjectEncounterRule" InitialSelectedValue='<%# (int)Entity.EncounterSubjectViewRule %>' />
            <stxInput:TextBox ID="EncounterViewHours" runat="server" Text='<%# Entity.EncounterSubjectViewHours %>' />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EncounterSubjectCreateRule.Text %>" /></td>
        <td>
            <stxInput:RadioButtonList ID="EncounterCreateRule" runat="server" ListResourceKey="SubjectEncounterRule" InitialSelectedValue='<%# Entity.EncounterSubjectCreateRule.HasValue ? ((int)Entity.EncounterSubjectCreateRule.Value).ToString() : null %>' />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EncounterCreateDays.Text %>" /></td>
        <td><stxInput:TextBox ID="EncounterCreateDays" runat="server" Text='<%# Entity.EncounterSubjectCreateDays %>' /></td>
    </tr>
    <tr>
        <td></td>
        <td><stxInput:CheckBox ID="SendEncounterDueNotification" runat="server" Checked='<%# Entity.SendEncounterDueNotifications %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EncounterSubjectEditRule.Text %>" /></td>
        <td>
            <stxInput:RadioButtonList ID="EncounterEditRule" runat="server" ListResourceKey="SubjectEncounterRule" InitialSelectedValue='<%# Entity.EncounterSubjectEditRule.HasValue ? ((int)Entity.EncounterSubjectEditRule.Value).ToString() : null %>' />
        </td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EncounterEditHours.Text %>" /></td>
        <td><stxInput:TextBox ID="EncounterEditHours" runat="server" Text='<%# Entity.EncounterSubjectEditHours %>' /></td>
    </tr>
</table>
<div id="ADF" runat="server" visible='<%# ShowAllowAnonymousDataEntry %>'>
    <asp:Literal runat="server" Text="<%$ Resources:Labels, AnonymousDataEntry.Text %>" />
    <stxInput:CheckBox ID="IsForAnonymousDataEntry" runat="server" Checked='<%# Entity.ForAnonymousDataEntry %>' />
</div>
<stxEditor:Editor ID="InstructionTemplate" runat="server" Content='<%# Entity.SubjectDataEntryInstructionTemplate %>' />
