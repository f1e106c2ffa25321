/*
 * After an action runs, moves the session page history back to the previous page when the form
 * posts StayOnPage as "false" and the model state is valid.
 */
using System.Web.Mvc;

namespace CymeVik.Web.UI.Core.Mvc.ActionFilters
{
    public class SaveAndReturnActionFilter : IActionFilter
    {
        public void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // do nothing
        }

        public void OnActionExecuted(ActionExecutedContext filterContext)
        {
            string stayOnPage = filterContext.HttpContext.Request.Form["StayOnPage"];
            // A missing field reads as null, which keeps the user on the page; the comparison with
            // "false" is case-sensitive.
            if (stayOnPage == "false" && filterContext.Controller.ViewData.ModelState.IsValid)
            {
                ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
            }
        }
    }
}
