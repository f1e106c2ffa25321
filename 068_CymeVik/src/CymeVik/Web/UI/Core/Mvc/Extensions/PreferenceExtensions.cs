/*
 * Reads a user preference for a view under the key pageId.preferenceName, e.g. "orders" and
 * "pageSize" give "orders.pageSize".
 */
using System.Web.Mvc;

namespace CymeVik.Web.UI.Core.Mvc.Extensions {
  public static class PreferenceExtensions {
    public static string Preference(this HtmlHelper helper, string pageId, string preferenceName, string defaultValue = "") {
      return Env.SessionManager.UserPreference.GetValue(pageId + "." + preferenceName, defaultValue);
    }
  }
}
