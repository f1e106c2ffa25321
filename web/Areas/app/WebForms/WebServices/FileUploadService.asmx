<%@ WebService Language="C#" Class="FileUploadService, CymeVik.Web" %>
