<%@ Control Language="C#" Inherits="Subjects_Controls_TimelineInterval" %>
