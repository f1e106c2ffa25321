<%@ Application Language="C#" Inherits="ASP.global_asax" ClassName="CymeVik.Web.GlobalApplication" %>
<%-- The application class (Application_Start calls SystemUtils.Initialize) is ASP.global_asax in bin/CymeVik.Web.dll
     (src/ASP/App_global.asax.cs). ClassName names the class compiled from this file: its default name,
     ASP.global_asax, would be its own base class. --%>
