<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/SubjectDataEntry.Master" Inherits="SubjectHome_Default" %>
<%@ Register TagPrefix="subjectHome" TagName="Home" Src="~/Areas/app/WebForms/SubjectHome/Controls/Home.ascx" %>
<%@ Register TagPrefix="subjectHome" TagName="EncounterOverview" Src="~/Areas/app/WebForms/SubjectHome/Controls/EncounterOverview.ascx" %>
<%@ Register TagPrefix="subjectHome" TagName="NoEncounterDue" Src="~/Areas/app/WebForms/SubjectHome/Controls/NoEncounterDue.ascx" %>
<%@ Register TagPrefix="subjectHome" TagName="FollowUpSchedule" Src="~/Areas/app/WebForms/SubjectHome/Controls/FollowUpSchedule.ascx" %>
<%@ Reference Control="~/Areas/app/WebForms/SubjectHome/Controls/Menu.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, subjecthome.default.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <asp:UpdatePanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <subjectHome:Home ID="Home" runat="server" OnGetData="Home_GetData" />
            <subjectHome:EncounterOverview ID="EncounterOverview" runat="server" OnGetData="CurrentEncounter_GetData" />
            <subjectHome:NoEncounterDue ID="NoEncounterDue" runat="server" OnGetData="GetEntity" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <subjectHome:FollowUpSchedule ID="FollowUpSchedule" runat="server" OnGetData="FollowUpSchedule_GetData" />
</asp:Content>
