<%@ Control Language="C#" Inherits="Subjects_Controls_DueReport" %>
<stx:EntityDescriptionPanel ID="EntityDescriptionPanel1" runat="server" UIEntityType="SubjectsDue" />
