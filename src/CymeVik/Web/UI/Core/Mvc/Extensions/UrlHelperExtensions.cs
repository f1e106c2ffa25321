/*
 * Resolves a content URL through UrlHelper.Content; with the request parameter NoMin=true, ".min."
 * becomes ".", e.g. "~/js/app.min.js" becomes "~/js/app.js".
 */
using System;
using System.Web;
using System.Web.Mvc;


namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    public static class UrlHelperExtensions
    {
        public static string ContentMinified(this UrlHelper helper, string url)
        {
            if (System.Web.HttpContext.Current.Request.Params["NoMin"] == "true")
            {
                url = url.Replace(".min.", ".");
            }
            
            return helper.Content(url);
        }
    }
}
