/*
 * Reads and writes the session user's preferences by key through ContextManager.Current; the
 * setters return no content.
 */
using System.Web.Mvc;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.App._mvc.Controllers
{
    public class PreferenceController : Controller
    {
        /// <summary>
        /// Page-scoped keys join pageId and name with a dot, so pageId "Projects" and name "Sort"
        /// use the key "Projects.Sort".
        /// </summary>
        public string GetValue(string pageId, string preferenceName, string defaultValue = "")
        {
            return ContextManager.Current.SessionManager.UserPreference.GetValue(pageId + "." + preferenceName, defaultValue);
        }

        public ActionResult SetValue(string pageId, string preferenceName, string value)
        {
            ContextManager.Current.SessionManager.UserPreference.SetValue(pageId + "." + preferenceName, value);

            return null;
        }

        /// <summary>
        /// This overload uses the name as the key, unchanged.
        /// </summary>
        public ActionResult SetValue(string preferenceName, string value)
        {
            ContextManager.Current.SessionManager.UserPreference.SetValue(preferenceName, value);

            return null;
        }
    }
}
