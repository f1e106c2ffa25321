/*
 * Saves pending user preference changes after each request handler finishes, but only for
 * authenticated users. A SqlException raised while saving is swallowed, so preference persistence
 * never fails the request.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.HttpModules
{
    public class UserPreferencesModule : IHttpModule
    {
        #region IHttpModule Members
        public void Dispose()
        {
        }

        public void Init(HttpApplication context)
        {
            //Set up event handlers
            context.PostRequestHandlerExecute += HttpContext_PostRequestHandlerExecute;
        }
        #endregion

        private void HttpContext_PostRequestHandlerExecute(object sender, EventArgs e)
        {
            // Unauthenticated requests skip the save entirely.
            if (SecurityUtils.IsAuthenticated())
            {
                try
                {
                    ContextManager.Current.SessionManager.UserPreference.Preferences.PersistChanges();
                }
                catch (SqlException)
                {
                    //Just ignore it, its saying the CurrentUserID is NULL
                }
            }
        }
    }

}
