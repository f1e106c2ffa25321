using System.Web.Mvc;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    public static class SecurityExtensionss
        
    {
        public static bool IsWindowsAdministrator(this HtmlHelper helper)
        {
            // This is always false, whatever the user's identity.
            return false;
        }
    }
}
