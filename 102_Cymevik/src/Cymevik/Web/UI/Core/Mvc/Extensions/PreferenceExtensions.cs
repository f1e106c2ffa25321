using System.Web.Mvc;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    public static class PreferenceExtensions
    {
        public static string Preference(this HtmlHelper helper, string pageId, string preferenceName, string defaultValue = "")
        {
            // The preference key is "pageId.preferenceName". For example, page "grid" and name
            // "size" give "grid.size".
            return ContextManager.Current.SessionManager.UserPreference.GetValue(pageId+"."+preferenceName, defaultValue);
        }
    }
}
