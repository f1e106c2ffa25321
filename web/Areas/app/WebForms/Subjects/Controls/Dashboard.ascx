<%@ Control Language="C#" Inherits="Subjects_Controls_Dashboard" %>
<%@ Register TagPrefix="subjects" TagName="Timeline" Src="~/Areas/app/WebForms/Subjects/Controls/Timeline.ascx" %>
<subjects:Timeline ID="TimeLine" runat="server" OnGetData="TimeLine_GetData" SubjectId="<%# Entity.SubjectId %>" />
