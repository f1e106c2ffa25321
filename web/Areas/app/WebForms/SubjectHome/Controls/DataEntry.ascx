<%@ Control Language="C#" Inherits="CymeVik.Web.Services.Areas.app.WebForms.SubjectHome.Controls.DataEntry" %>
