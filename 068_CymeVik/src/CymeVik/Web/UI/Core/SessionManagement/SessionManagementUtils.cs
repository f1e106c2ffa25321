/*
 * Ends the current request's session by removing it from the store through the module registered
 * as Session.
 */
using System.Web;

namespace CymeVik.Web.UI.Core.SessionManagement
{
    public static class SessionManagementUtils
    {
        public static void AbandonSession(HttpContext context)
        {
            var module = (CymeVikSessionStateModule)context.ApplicationInstance.Modules["Session"];
            module.RemoveSession(context);
        }
    }
}
