/*
 * Exposes the Windows administrator check to views as an HtmlHelper extension that delegates to
 * SecurityUtils.
 */
using System.Web.Mvc;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    public static class SecurityExtensions
    {
        public static bool IsWindowsAdministrator(this HtmlHelper helper)
        {
            return SecurityUtils.IsWindowsAdministrator();
        }
    }
}
