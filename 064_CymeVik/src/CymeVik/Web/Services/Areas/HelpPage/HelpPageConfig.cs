using System.Collections.Generic;
using System.Web.Http;

namespace CymeVik.Web.Services.Areas.HelpPage
{
    /// <summary>
    /// Use this class to customize the Help Page.
    /// For example you can set a custom <see cref="System.Web.Http.Description.IDocumentationProvider"/> to supply the documentation
    /// or you can provide the samples for the requests/responses.
    /// </summary>
    public static class HelpPageConfig
    {
        /// <summary>
        /// This list is public and mutable, and nothing shown here reads or fills it.
        /// </summary>
        public static List<string> ExcludedRoutes = new List<string>();

        public static void Register(HttpConfiguration config)
        {
            // This needs a live HttpContext, so Register only works during a request or
            // application startup. It also relies on the XML file existing under App_Data.
            config.SetDocumentationProvider(new XmlDocumentationProvider(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/Documentation.xml")));
            // These samples stand in for the generated objects on the help pages.
            config.SetSampleObjects(new CymeVik.Web.Services.Core.SampleConfiguration().Samples);
        }
    }
}
