/*
 * Adds the current page to the session page history before an action runs, but only when the
 * action's own descriptor carries this attribute.
 */
using System.Web.Mvc;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Core.Mvc.ActionFilters
{
    public class AddToPageHistoryAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            object[] attributes = filterContext.ActionDescriptor.GetCustomAttributes(this.GetType(), true);
            if (attributes.Length > 0)
            {
                ContextManager.Current.SessionManager.PageHistory.AddCurrent();
            }
        }
    }
}
