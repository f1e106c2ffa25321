<%@ Control Language="C#" Inherits="Projects_Controls_FeaturesView" %>
<%@ Register TagPrefix="stxStandard" Namespace="CymeVik.Web.UI.Controls.Standard" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<h2><stxStandard:Image ID="Image1" runat="server" ResourceType="Entity" ResourceKey="ProjectFeatures" /> <stxStandard:Label ID="Label1" runat="server" ResourceType="Entity" ResourceKey="ProjectFeatures" /></h2>
<table>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, IsAdverseEventInfoShown.Text %>" /></td><td><%# Entity.IsAdverseEventInfoShown %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, UseChangeReason.Text %>" /></td><td><%# Entity.UseChangeReason %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, UseCustomEntities.Text %>" /></td><td><%# Entity.UseCustomEntities %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, AllowSecondaryEncounter.Text %>" /></td><td><%# Entity.AllowDoubleDataEntry %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, DoubleDataEnterAllSubjects.Text %>" /></td><td><%# Entity.DoubleDataEnterAllSubjects %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, UseVersioning.Text %>" /></td><td><%# Entity.UseVersioning %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, UseElectronicSignatures.Text %>" /></td><td><%# Entity.UseElectronicSignatures %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, UseRandomization.Text %>" /></td><td><%# Entity.UseRandomization %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, AreSubjectsScreened.Text %>" /></td><td><%# Entity.AreSubjectsScreened %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, IsMedicationInfoShown.Text %>" /></td><td><%# Entity.IsMedicationInfoShown %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, ShowScreeningAndEnrollmentDate.Text %>" /></td><td><%# Entity.ShowScreeningAndEnrollmentDate %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, UseRewards.Text %>" /></td><td><%# Entity.UseRewards %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, AllowRewardRedemption.Text %>" /></td><td><%# Entity.AllowRewardRedemption %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, Code.Text %>" /></td><td><%# Code %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, SubjectAccessible.Text %>" /></td><td><%# Entity.SubjectAccessible %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, NameForSubjectDataEntry.Text %>" /></td><td><%# Entity.NameForSubjectDataEntry %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, ProjectVariablesHeadingForSubjects.Text %>" /></td><td><%# ProjectVariablesHeadingForSubjectsText %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, AdePassMessage.Text %>" /></td><td><%# AdePassMessageText %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, AdeFailMessage.Text %>" /></td><td><%# AdeFailMessageText %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, AnonymousDataEntry.Text %>" /></td><td><%# Entity.AnonymousDataEntry %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, ForAnonymousDataEntry.Text %>" /></td><td><%# AnonymousDataEntrySiteName %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, Registration.Text %>" /></td><td><%# Entity.Registration %></td></tr>
</table>
