using System.Web;
using System.Web.Mvc;
using System.Web.WebPages;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    using HtmlHelper = System.Web.Mvc.HtmlHelper; // the MVC helper, not CymeVik.Web.UI.Core.HtmlHelper of the enclosing namespace

    /// <summary>
    /// The URL helper that Css, Script and ScriptIfNotLoaded in HtmlExtensions.cs call.
    /// </summary>
    public static partial class HtmlExtensions
    {
        /// <summary>
        /// Turns a URL into one the browser can load: a "~/" URL is resolved against the
        /// application, a rooted or absolute URL is kept, and any other URL is taken as relative to
        /// the folder of the view (or partial view) being rendered.
        /// </summary>
        public static string GetUrlRelativeToView(this HtmlHelper helper, string url)
        {
            var httpContext = helper.ViewContext.HttpContext;
            if (url.StartsWith("~") || url.StartsWith("/") || url.Contains("://"))
            {
                return UrlHelper.GenerateContentUrl(url, httpContext);
            }

            var page = helper.ViewDataContainer as WebPageExecutingBase;
            var compiledView = helper.ViewContext.View as BuildManagerCompiledView;
            var viewPath = page != null ? page.VirtualPath : compiledView != null ? compiledView.ViewPath : null;
            if (viewPath == null)
            {
                return UrlHelper.GenerateContentUrl("~/" + url, httpContext);
            }

            return UrlHelper.GenerateContentUrl(VirtualPathUtility.Combine(VirtualPathUtility.ToAppRelative(viewPath), url), httpContext);
        }
    }
}
