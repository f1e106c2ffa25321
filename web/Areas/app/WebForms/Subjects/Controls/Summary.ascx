<%@ Control Language="C#" Inherits="Subjects_Controls_Summary" %>
<%@ Register TagPrefix="stxStd" Namespace="CymeVik.Web.UI.Controls.Standard" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="subjects" TagName="ShowTreatment" Src="~/Areas/app/WebForms/Subjects/Controls/ShowTreatment.ascx" %>
<stx:DescriptionPanel ID="DescriptionPanel" runat="server">
    <table>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ReferenceId.Text %>" /></td>
            <td><%# Server.HtmlEncode(Entity.ReferenceId) %></td>
        </tr>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EnrollmentStatus.Text %>" /></td>
            <td><%# Entity.Enrollment.EnrollmentStatus %></td>
        </tr>
    </table>
    <stxButton:IconButton ID="ScreenButton" runat="server" ResourceKey="ScreenSubject" Visible="<%# ShowScreenButton %>" OnClick="ScreenSubject_Click" />
    <stxButton:IconButton ID="UnScreenButton" runat="server" ResourceKey="UnScreenSubject" Visible="<%# Entity.Enrollment.CanUnScreenSubject %>" OnClick="UnScreenSubject_Click" />
    <stxButton:IconButton ID="RandomizeButton" runat="server" ResourceKey="RandomizeSubject" Visible="<%# ShowRandomizeButton %>" OnClick="RandomizeButton_Click" />
    <stxButton:IconButton ID="EnrollButton" runat="server" ResourceKey="EnrollSubject" Visible="<%# ShowEnrollButton %>" OnClick="EnrollSubject_Click" />
    <stxButton:IconButton ID="UnEnrollButton" runat="server" ResourceKey="UnEnrollSubject" Visible="<%# Entity.Enrollment.CanUnEnrollSubject %>" OnClick="UnEnrollSubject_Click" />
    <stxStd:Label ID="Label1" runat="server" ResourceKey="RandomizationNotConfigured" Visible="<%# ShowRandomizingNotConfiguredText %>" />
</stx:DescriptionPanel>
<asp:UpdatePanel ID="ShowTreatementUpdatePanel" runat="server" UpdateMode="Conditional">
    <ContentTemplate>
        <subjects:ShowTreatment runat="server" OnGetData="GetEntity" />
    </ContentTemplate>
</asp:UpdatePanel>
