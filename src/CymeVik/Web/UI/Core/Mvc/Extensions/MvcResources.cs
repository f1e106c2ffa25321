/*
 * Holds three writable static message strings, each initialised empty.
 */
using CymeVik.Common.Core.Applications.Resources;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    public static class MvcResources
    {
        public static string HtmlHelper_MissingSelectData = "";
        public static string HtmlHelper_WrongSelectDataType = "";
        public static string Common_NullOrEmpty = "";
    }
}
