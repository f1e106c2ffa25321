/*
 * Converts a path into an application-absolute URL, with an optional query string appended.
 */
namespace CymeVik.Web.UI.Services
{
    using System.Web;
    using CymeVik.Business.Services;
    using CymeVik.Common.Core;

    public class UrlServicesWeb : IUrlServices
    {
        public string ToAbsoluteUrl(string relativeUrl, ParameterCollection parameters)
        {
            var url = relativeUrl;
            // Paths are made app-relative before resolving: "Home/Index" and "/Home/Index" both
            // become "~/Home/Index". Under an application at "/app", that resolves to
            // "/app/Home/Index".
            if (!url.StartsWith("~"))
            {
                if (!url.StartsWith("/"))
                {
                    url = "/" + url;
                }
                url = "~" + url;
            }

            url = VirtualPathUtility.ToAbsolute(url);

            if (parameters != null && parameters.Count > 0)
            {
                url = url + "?" + parameters.ToParameter();
            }

            return url;
        }
    }
}
