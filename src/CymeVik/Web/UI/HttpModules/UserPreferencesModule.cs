/*
 * After each request handler runs, persists an authenticated user's pending preference changes
 * from the session, discarding any exception so saving preferences cannot fail the request.
 */
#region

using System;
using System.Web;
using CymeVik.Web.UI.Core;

#endregion

namespace CymeVik.Web.UI.HttpModules
{
    public class UserPreferencesModule : IHttpModule
    {
        public void Dispose()
        {
        }

        public void Init(HttpApplication context)
        {
            context.PostRequestHandlerExecute += HttpContext_PostRequestHandlerExecute;
        }

        private void HttpContext_PostRequestHandlerExecute(object sender, EventArgs e)
        {
            if (SecurityUtils.IsAuthenticated())
            {
                try
                {
                    ContextManager.Current.SessionManager.UserPreference.Preferences.PersistChanges();
                }
                catch
                {
                }
            }
        }
    }
}
