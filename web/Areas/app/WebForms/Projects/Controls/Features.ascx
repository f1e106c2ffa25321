<%@ Control Language="C#" Inherits="Projects_Controls_Features" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IsAdverseEventInfoShown.Text %>" /></td>
        <td><asp:CheckBox ID="IsAdverseEventInfoShown" runat="server" Checked='<%# Entity.IsAdverseEventInfoShown %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UseChangeReason.Text %>" /></td>
        <td><asp:CheckBox ID="UseChangeReason" runat="server" Checked='<%# Entity.UseChangeReason %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UseCustomEntities.Text %>" /></td>
        <td><asp:CheckBox ID="UseCustomEntities" runat="server" Checked='<%# Entity.UseCustomEntities %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AllowSecondaryEncounter.Text %>" /></td>
        <td><asp:CheckBox ID="AllowSecondaryEncounter" runat="server" Checked='<%# Entity.AllowDoubleDataEntry %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DoubleDataEnterAllSubjects.Text %>" /></td>
        <td><asp:CheckBox ID="DoubleDataEnterAllSubjects" runat="server" Checked='<%# Entity.DoubleDataEnterAllSubjects %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UseVersioning.Text %>" /></td>
        <td><stxInput:CheckBox ID="UseVersioning" runat="server" OriginalValue='<%# Entity.UseVersioning %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UseElectronicSignatures.Text %>" /></td>
        <td><stxInput:CheckBox ID="UseElectronicSignatures" runat="server" OriginalValue='<%# Entity.UseElectronicSignatures %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, RequireElectronicSignature.Text %>" /></td>
        <td><stxInput:CheckBox ID="ElectronicReviewReviewDataCheckbox" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UseRandomization.Text %>" /></td>
        <td><stxInput:CheckBox ID="UseRandomization" runat="server" OriginalValue='<%# Entity.UseRandomization %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AreSubjectsScreened.Text %>" /></td>
        <td><stxInput:CheckBox ID="AreSubjectsScreened" runat="server" OriginalValue='<%# Entity.AreSubjectsScreened %>' Enabled='<%# EnableAreSubjectsScreened %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, IsMedicationInfoShown.Text %>" /></td>
        <td><asp:CheckBox ID="IsMedicationInfoShown" runat="server" Checked='<%# Entity.IsMedicationInfoShown %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ShowScreeningAndEnrollmentDate.Text %>" /></td>
        <td><asp:CheckBox ID="ShowScreeningAndEnrollmentDate" runat="server" Checked='<%# Entity.ShowScreeningAndEnrollmentDate %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UseRewards.Text %>" /></td>
        <td><asp:CheckBox ID="UseRewards" runat="server" Checked='<%# Entity.UseRewards %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AllowRewardRedemption.Text %>" /></td>
        <td><asp:CheckBox ID="AllowRewardRedemption" runat="server" Checked='<%# Entity.AllowRewardRedemption %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Code.Text %>" /></td>
        <td><stxInput:TextBox ID="Code" runat="server" Text='<%# Entity.Code %>' /> <%# ProjectCodeUrl %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, SubjectAccessible.Text %>" /></td>
        <td><asp:CheckBox ID="SubjectAccessible" runat="server" Checked='<%# Entity.SubjectAccessible %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, NameForSubjectDataEntry.Text %>" /></td>
        <td><stxInput:TextBox ID="NameForSubjectDataEntry" runat="server" Text='<%# Entity.NameForSubjectDataEntry %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ProjectVariablesHeadingForSubjects.Text %>" /></td>
        <td><stxInput:TextArea ID="ProjectVariablesHeadingForSubjects" runat="server" Text='<%# Entity.ProjectVariablesHeadingForSubjects %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AdePassMessage.Text %>" /></td>
        <td><stxInput:TextArea ID="AdePassMessage" runat="server" Text='<%# Entity.AdePassMessage %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AdeFailMessage.Text %>" /></td>
        <td><stxInput:TextArea ID="AdeFailMessage" runat="server" Text='<%# Entity.AdeFailMessage %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, AnonymousDataEntry.Text %>" /></td>
        <td><asp:CheckBox ID="AnonymousDataEntry" runat="server" Checked='<%# Entity.AnonymousDataEntry %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ForAnonymousDataEntry.Text %>" /></td>
        <td><asp:DropDownList ID="AnonymousSite" runat="server" DataSource='<%# SitesInProject %>' DataTextField="SiteName" DataValueField="SiteId" SelectedValue='<%# AnonymousSiteId %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Registration.Text %>" /></td>
        <td><asp:CheckBox ID="Registration" runat="server" Checked='<%# Entity.Registration %>' /></td>
    </tr>
</table>
