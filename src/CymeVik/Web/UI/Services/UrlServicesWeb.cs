/*
 * Turns an application-relative URL into an absolute path under the site's virtual root and
 * appends any query parameters.
 */
using System.Web;
using System.Web.Hosting;
using CymeVik.Business.Services;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Services
{
    public class UrlServicesWeb : IUrlServices
    {
        #region Public Methods and Operators

        public string ToAbsoluteUrl(string relativeUrl, ParameterCollection parameters)
        {
            var url = relativeUrl;
            // Example with the application at /app: "reports" becomes "/reports", then
            // "~/reports", and ToAbsolute yields "/app/reports". A value that already starts with
            // ~ skips the prefixing steps.
            if (!url.StartsWith("~"))
            {
                // ~ indicates current application root.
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

        #endregion
    }
}
