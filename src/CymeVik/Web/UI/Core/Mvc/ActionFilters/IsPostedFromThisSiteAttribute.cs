/*
 * Authorization filter that answers 401 unless the request's Referer header names the same host as
 * the request URL itself.
 */
using System.Web.Mvc;


namespace CymeVik.Web.UI.Core.Mvc.ActionFilters
{
    public class IsPostedFromThisSiteAttribute : AuthorizeAttribute
    {  
        public override void OnAuthorization(AuthorizationContext filterContext) {
            var request = filterContext.HttpContext.Request;
            // Only host names are compared, case-insensitively, so scheme and port may differ; a
            // missing Referer header is refused.
            if (request.Url == null || request.UrlReferrer == null || !string.Equals(request.UrlReferrer.Host, request.Url.Host, System.StringComparison.OrdinalIgnoreCase)) {
                filterContext.Result = new HttpUnauthorizedResult();
            }
        }
    }
}
