/*
 * Reads a per-user preference for a view from the current session, keyed as pageId + "." +
 * preferenceName, e.g. "orders.pageSize", passing defaultValue along.
 */
using System.Web.Mvc;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    using HtmlHelper = System.Web.Mvc.HtmlHelper; // the MVC helper, not CymeVik.Web.UI.Core.HtmlHelper of the enclosing namespace
    public static class PreferenceExtensions
    {
        public static string Preference(this HtmlHelper helper, string pageId, string preferenceName, string defaultValue = "")
        {
            return ContextManager.Current.SessionManager.UserPreference.GetValue(pageId+"."+preferenceName, defaultValue);
        }
    }
}
