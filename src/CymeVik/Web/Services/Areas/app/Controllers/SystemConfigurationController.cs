/*
 * Runs the system setup wizard and configuration pages. Database actions pass the SQL login
 * context from the posted model to IDatabaseServices and return no result, and most of them reload
 * configuration afterwards. GetProgress reports the service's action log, error and completion
 * state for a client to read in steps. Update and UpdateConnectionString save database-stored
 * settings and the connection string, and Wizard and Summary show the current configuration
 * status.
 */
using CymeVik.Business.Batch;
using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Db;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.App._mvc.Models.SystemConfiguration;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using System;
using System.Linq;
using System.Security.Principal;
using System.Web.Mvc;
using SystemUtils = CymeVik.Web.UI.Utils.SystemUtils;

namespace CymeVik.Web.Services.Areas.app.Controllers
{
    public class SystemConfigurationController : ControllerBase
    {
        public ActionResult Configuration() {
            return RedirectToAction("Wizard");
        }

        public ActionResult CreateDatabase(SqlLoginContextModel loginContext) {
            var databaseServices = ServiceLocator<IDatabaseServices>.Instance;

            // CreateDatabase and InitializeDatabase make the same service call, with the
            // configured connection string and a true flag.
            databaseServices.CreateDatabase(loginContext.SqlLoginContext, ApplicationContext.CymeVikSettings.DbConnectionString, true);

            return null;
        }

        public ActionResult CreateDatabaseLogin( SqlLoginContextModel loginContext ) {
            var databaseServices = ServiceLocator<IDatabaseServices>.Instance;

            databaseServices.CreateDatabaseLogin( loginContext.SqlLoginContext );
            // Configuration is reloaded after the login changes so that later requests read the
            // updated settings.
            SystemUtils.ReloadConfiguration();

            return null;
        }

        public ActionResult DeleteDatabase( SqlLoginContextModel loginContext ) {
            var databaseServices = ServiceLocator<IDatabaseServices>.Instance;
            databaseServices.DeleteDatabase( loginContext.SqlLoginContext );
            SystemUtils.ReloadConfiguration();
            return null;
        }

        /// <summary>
        /// Returns only actions after startIndex, together with the total count, so a caller can
        /// pass the previous total to fetch the new ones. For example, with 7 actions and
        /// startIndex 5, the reply holds the last two and totalActionCount 7.
        /// </summary>
        public ActionResult GetProgress(int startIndex) {
            var databaseServices = ServiceLocator<IDatabaseServices>.Instance;
            var actions = databaseServices.GetActions();
            var newActions = actions.Skip( startIndex );
            // errorMessage and errorStack are null when the service reports no error.
            var ex = databaseServices.GetError();
            bool isFinishedProcessing = databaseServices.IsFinishedProcessing();

            return Json(new {
                errorMessage = ex?.Message,
                errorStack = ex?.StackTrace,
                isFinishedProcessing = isFinishedProcessing,
                totalActionCount = actions.Count(),
                actions = newActions
            });
        }

        public ActionResult GrantDatabasePermission( SqlLoginContextModel loginContext ) {
            var databaseServices = ServiceLocator<IDatabaseServices>.Instance;
            databaseServices.GrantDatabasePermission( loginContext.SqlLoginContext );
            SystemUtils.ReloadConfiguration();
            return null;
        }

        public ActionResult GrantExecutorRole( SqlLoginContextModel loginContext ) {
            var databaseServices = ServiceLocator<IDatabaseServices>.Instance;
            databaseServices.GrantExecutorRole( loginContext.SqlLoginContext );
            SystemUtils.ReloadConfiguration();
            return null;
        }

        public ActionResult GrantFilePermissions() {
            //We need to use the Windows admin prinical to give app pool read/write permissions.
            WindowsIdentity currentIdentity = WindowsIdentity.GetCurrent();
            // The current Windows identity of the process is passed along with the Windows
            // administrator login context, then configuration status is refreshed before returning
            // to the wizard.
            ServiceLocator<ISystemServices>.Instance.GrantFilePermissions( currentIdentity, GetLoginContextFromSession() );
            ApplicationContext.ConfigurationStatus.Refresh();
            
            return RedirectToAction( "Wizard" );
        }

        public ActionResult InitializeDatabase( SqlLoginContextModel loginContext ) {
            var databaseServices = ServiceLocator<IDatabaseServices>.Instance;
            databaseServices.CreateDatabase( loginContext.SqlLoginContext, ApplicationContext.CymeVikSettings.DbConnectionString, true );
            return null;
        }

        public ActionResult PatchDatabase( SqlLoginContextModel loginContext ) {
            var databaseServices = ServiceLocator<IDatabaseServices>.Instance;
            // Patching uses the configured connection string and, unlike the login and permission
            // actions, does not reload configuration.
            databaseServices.PatchDatabase( loginContext.SqlLoginContext, ApplicationContext.CymeVikSettings.DbConnectionString );
            return null;
        }

        public ActionResult Refresh() {
            SystemUtils.ReloadConfiguration();

            // The redirect is issued through the page link's URL creator, so the action itself
            // returns no result.
            PageLinks.SystemConfiguration.Wizard.UrlCreator().Redirect();
            return null;
        }

        public ActionResult RestartApplication() {
            SystemUtils.RestartApplication();

            // After restarting the application the user is sent to the logout page.
            PageLinks.Account.Logout.UrlCreator().Redirect();
            return null;
        }

        public ActionResult Summary() {
            var model = new SummaryModel( ApplicationContext.CymeVikDbSettings, ApplicationContext.ConfigurationStatus, ApplicationContext.CymeVikSettings.DbConnectionString );
            return this.PartialView( model );
        }

        public ActionResult Update() {
            ConfigurationModel model = new ConfigurationModel( ApplicationContext.CymeVikDbSettings );
            return this.View( model );
        }

        [HttpPost]
        public ActionResult Update( ConfigurationModel model ) {
            // Settings are changed only when ShouldUpdateModel accepts the model; in every case
            // the posted model is shown again.
            if ( ShouldUpdateModel( model ) ) {
                // The model's values are copied into the in-memory database settings, which are
                // then saved to the database through the connection string.
                model.Update( ApplicationContext.CymeVikDbSettings );
                CymeVikSystemDAO.SaveCymeVikDbSettings( ApplicationContext.CymeVikSettings.DbConnectionString, ApplicationContext.CymeVikDbSettings );

                //If we set the database during the first install, we need to reinitialize the configuration, since it wasn't created at the beginning.
                //We only need to do this if the user has win admin privileges.                
                if ( CymeVikPrincipal.Current is WindowsAdminPrincipal ) {
                     ApplicationContext.ConfigurationStatus.Refresh();
                }
            }
            return this.View( model );
        }

        public ActionResult UpdateConnectionString() {
            UpdateConnectionStringModel model = new UpdateConnectionStringModel( ApplicationContext.CymeVikSettings );
            return this.View( model );
        }

        [HttpPost]
        public ActionResult UpdateConnectionString( UpdateConnectionStringModel model ) {
            if ( ShouldUpdateModel( model ) ) {
                // The new connection string is saved to the application settings, and
                // configuration is then reloaded so that it takes effect.
                ApplicationContext.CymeVikSettings.DbConnectionString = model.ConnectionString;
                ApplicationContext.CymeVikSettings.Save();

                SystemUtils.ReloadConfiguration();                
            }
            return this.View( model );
        }

        #region Utility

        public ActionResult Wizard() {
            var model = new SummaryModel( ApplicationContext.CymeVikDbSettings, ApplicationContext.ConfigurationStatus, ApplicationContext.CymeVikSettings.DbConnectionString );
            return View( model );
        }

        /// <summary>
        /// Despite its name, this returns the Windows administrator credentials login context from
        /// SecurityUtils rather than reading session state.
        /// </summary>
        private LoginContext GetLoginContextFromSession() {
            return SecurityUtils.GetWindowsAdministratorCredentialsLoginContext();
        }

        #endregion
    }
}
