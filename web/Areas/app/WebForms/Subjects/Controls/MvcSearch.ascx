<%@ Control Language="C#" Inherits="CymeVik.Web.App.Subjects.Controls.MvcSearch" %>
