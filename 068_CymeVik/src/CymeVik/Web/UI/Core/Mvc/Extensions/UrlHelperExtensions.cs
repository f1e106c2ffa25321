/*
 * Resolves an app-relative path after removing ".min." from it, so "~/js/app.min.js" resolves as
 * "~/js/app.js".
 */
namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    using System.Web.Mvc;

    public static class UrlHelperExtensions
    {
        public static string ContentMinified(this UrlHelper helper, string url)
        {
            url = url.Replace(".min.", ".");
            return helper.Content(url);
        }
    }
}
