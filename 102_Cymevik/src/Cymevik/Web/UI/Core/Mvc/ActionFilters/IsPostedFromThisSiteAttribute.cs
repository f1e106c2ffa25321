using System.Web.Mvc;


namespace CymeVik.Web.UI.Core.Mvc.ActionFilters
{
    public class IsPostedFromThisSiteAttribute : AuthorizeAttribute
    {  
        public override void OnAuthorization(AuthorizationContext filterContext) {
        }
    }
}
