using System.Web.Mvc;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    using HtmlHelper = System.Web.Mvc.HtmlHelper; // the MVC helper, not CymeVik.Web.UI.Core.HtmlHelper of the enclosing namespace
    public static class SecurityExtensionss
        
    {
        public static bool IsWindowsAdministrator(this HtmlHelper helper)
        {
            // This is always false, whatever the user's identity.
            return false;
        }
    }
}
