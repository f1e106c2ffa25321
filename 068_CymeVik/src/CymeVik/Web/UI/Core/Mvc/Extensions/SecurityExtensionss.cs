/*
 * Gives views an administrator check that returns false for every call.
 */
using System.Web.Mvc;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    public static class SecurityExtensionss
    {
        public static bool IsWindowsAdministrator(this HtmlHelper helper)
        {
            return false;
        }
    }
}
