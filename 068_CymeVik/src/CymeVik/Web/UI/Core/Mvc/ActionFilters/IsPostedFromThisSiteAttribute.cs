namespace CymeVik.Web.UI.Core.Mvc.ActionFilters
{
    using System.Web;
    using System.Web.Mvc;

    public class IsPostedFromThisSiteAttribute : AuthorizeAttribute
    {
        public override void OnAuthorization(AuthorizationContext filterContext)
        {
            HttpContextBase httpContextBase = filterContext.HttpContext;
            if (httpContextBase != null)
            {
            }
        }
    }
}
