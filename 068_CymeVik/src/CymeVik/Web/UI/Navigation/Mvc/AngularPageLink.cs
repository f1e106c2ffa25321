using System.Web;
using System.Web.Security;

using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;

using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Mvc
{
    /// <summary>
    /// Links to pages using the Angular structure.
    /// </summary>
    public class AngularPageLink : PageLink
    {
        /// <summary>
        /// Create an new instance.
        /// </summary>
        /// <param name="relativeUrl">The relative URL to the page.</param>
        public AngularPageLink(string relativeUrl)
            : base(relativeUrl)
        {
        }

        /// <summary>
        /// Get the URL for the <see cref="PageLink"/> using the specified parameters.
        /// </summary>
        /// <param name="parameters">Any parameters used to format the link.</param>
        /// <returns>The formated URL.</returns>
        public string GetUrl(params object[] parameters)
        {
            // The parameters fill the placeholders in the relative URL. The filled path is then
            // joined to the application's external root, so the result is an absolute link.
            return UrlUtils.Combine(UrlUtils.CreateExternalUrl("~"), BaseUrl.FormatMe(parameters), null);
        }
    }
}
