/*
 * Returns 401 unless the Referer host matches the request URL host, ignoring case; scheme and port
 * are not compared.
 */
namespace CymeVik.Web.UI.Core.Mvc.ActionFilters
{
    using System.Web;
    using System.Web.Mvc;

    public class IsPostedFromThisSiteAttribute : AuthorizeAttribute
    {
        /// <summary>
        /// The base method is not called, so AuthorizeAttribute's own user and role checks are
        /// skipped.
        /// </summary>
        public override void OnAuthorization(AuthorizationContext filterContext)
        {
            HttpContextBase httpContextBase = filterContext.HttpContext;
            // With no HttpContext no result is set, and the action runs.
            if (httpContextBase != null)
            {
                var request = httpContextBase.Request;
                if (request.Url == null || request.UrlReferrer == null || !string.Equals(request.UrlReferrer.Host, request.Url.Host, System.StringComparison.OrdinalIgnoreCase))
                {
                    filterContext.Result = new HttpUnauthorizedResult();
                }
            }
        }
    }
}
