/*
 * Before each action runs, fills the controller's ViewBag with a new PageInfo, the help-map entry
 * for that page's main content, and a title looked up by the page's help id plus "_name". For
 * signed-in requests it also stores the user's preferences, sets the thread cultures from them and
 * the customer's date-format rules, and exposes the resulting date patterns.
 */
using System.Web;
using System.Web.Mvc;
using CymeVik.Common.Core.Applications;
using System.Threading;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core.Mvc.ActionFilters
{
  public class ViewBagDecoratorActionFilterAttribute: ActionFilterAttribute
  {
    public override void OnActionExecuting(ActionExecutingContext filterContext)
    {
      var pageInfo = new PageInfo();
      
      filterContext.Controller.ViewBag.PageInfo = pageInfo;

      filterContext.Controller.ViewBag.HelpFileMapEntry = ApplicationContext.HelpUrlMap.GetHelpFileMapEntry(pageInfo.Id, HelpSection.MainContent);

      filterContext.Controller.ViewBag.Title = Env.GetPageTitleResource(filterContext.Controller.ViewBag.PageInfo.HelpId + "_name");

      // Culture and date formats are only set up here for authenticated requests; anonymous
      // requests keep whatever culture the thread already has.
      if (filterContext.HttpContext.Request.IsAuthenticated)
      {
        var pref = Env.SessionManager.UserPreference;
        filterContext.Controller.ViewBag.UserPreferences = pref;

        SystemUtils.InitializeCultures(pref.Language, pref.DateFormat, Env.Customer.AllowDateFormatPreference, Env.LoginResult.UsersDateFormat);

        // These are read after InitializeCultures, so they reflect the culture it just set.
        filterContext.Controller.ViewBag.ShortDateFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
        filterContext.Controller.ViewBag.LongDateFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongDatePattern;
      }
    }

    

  }
}
