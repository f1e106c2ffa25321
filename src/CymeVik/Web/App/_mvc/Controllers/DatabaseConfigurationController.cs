using System.Linq;
using System.Web.Mvc;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Db;
using CymeVik.Web.App._mvc.Models.DatabaseConfiguration;
using CymeVik.Web.UI.Core.Mvc.ActionFilters;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;

namespace CymeVik.Web.App._mvc.Controllers
{
    /// <summary>
    /// Database configuration. During this process, anonymous access is allowed to the app.
    /// </summary>
    public class DatabaseConfigurationController : Controller
    {
        /// <summary>
        /// Creates new database using admin credentials.
        /// </summary>
        public ActionResult CreateDatabase(SqlLoginContext loginContext)
        {
            var databaseServices = ServiceLocator<IDatabaseServices>.Instance;
            databaseServices.CreateDatabase(loginContext, ApplicationContext.CymeVikSettings.DbConnectionString, true);
            return null;
        }

        /// <summary>
        /// Creates new database CymeVik login.
        /// </summary>
        public ActionResult CreateDatabaseLogin(SqlLoginContext loginContext)
        {
            var databaseServices = ServiceLocator<IDatabaseServices>.Instance;
            databaseServices.CreateDatabaseLogin(loginContext);
            return null;
        }

        public ActionResult GetProgress(int startIndex)
        {
            var databaseServices = ServiceLocator<IDatabaseServices>.Instance;
            var actions = databaseServices.GetActions();
            var newEntries = actions.Skip(startIndex);
            var error = databaseServices.GetError();
            var isFinished = databaseServices.IsFinishedProcessing();
            return Json(
                new
                    {
                        exceptionMessage = error == null ? null : error.Message,
                        exceptionStackTrace = error == null ? null : error.StackTrace,
                        isFinished = isFinished,
                        totalActions = actions.Count(),
                        newActions = newEntries
                    });
        }

        /// <summary>
        /// Grants database CymeVik login database permissions.
        /// </summary>
        public ActionResult GrantDatabasePermission(SqlLoginContext loginContext)
        {
            var databaseServices = ServiceLocator<IDatabaseServices>.Instance;
            databaseServices.GrantDatabasePermission(loginContext);
            SystemUtils.ReloadConfiguration();
            return null;
        }

        /// <summary>
        /// Grants CymeVik login execution rights (db_executor) in database.
        /// </summary>
        public ActionResult GrantExecutorRole(SqlLoginContext loginContext)
        {
            var databaseServices = ServiceLocator<IDatabaseServices>.Instance;
            databaseServices.GrantExecutorRole(loginContext);
            SystemUtils.ReloadConfiguration();
            return null;
        }

        /// <summary>
        /// Database configuration errors. Without errors, redirects to the configuration wizard. Permit page history.
        /// </summary>
        [AddToPageHistory]
        public ActionResult Index()
        {
            if (ApplicationContext.ConfigurationStatus.DatabaseConfigurationStatus.Status == DatabaseStatus.Ready)
            {
                PageLinks.SystemConfiguration.Wizard.UrlCreator().Redirect();
                return null;
            }

            var model = new Web.App._mvc.Models.DatabaseConfiguration.ErrorModel(ApplicationContext.CymeVikSettings, ApplicationContext.ConfigurationStatus.DatabaseConfigurationStatus);
            return View(model);
        }

        /// <summary>
        /// Creates database if not there, patches if it is current, patches to current if behind.
        /// </summary>
        public ActionResult InitializeDatabase(SqlLoginContext loginContext)
        {
            var databaseServices = ServiceLocator<IDatabaseServices>.Instance;
            databaseServices.CreateDatabase(loginContext, ApplicationContext.CymeVikSettings.DbConnectionString, true);
            return null;
        }

        /// <summary>
        /// Patches to current if database is behind.
        /// </summary>
        public ActionResult PatchDatabase(SqlLoginContext loginContext)
        {
            var databaseServices = ServiceLocator<IDatabaseServices>.Instance;
            databaseServices.PatchDatabase(loginContext, ApplicationContext.CymeVikSettings.DbConnectionString);
            return null;
        }

        /// <summary>
        /// Refresh the configuration then redirect to start page.
        /// </summary>
        public ActionResult Refresh()
        {
            SystemUtils.ReloadConfiguration();
            return RedirectToAction("Index");
        }

        /// <summary>
        /// After updating database, redirect to page
        /// to make new connection string available.
        /// </summary>
        public ActionResult RestartApplication()
        {
            //Restart application and redirect
            //to the logout page.
            SystemUtils.RestartApplication();
            PageLinks.Account.Logout.UrlCreator().Redirect();
            return null;
        }

        /// <summary>
        /// Database configuration summary.
        /// </summary>
        public ActionResult Summary()
        {
            return PartialView(ApplicationContext.ConfigurationStatus.DatabaseConfigurationStatus);
        }

        /// <summary>
        /// Database configuration update. Permit page history.
        /// </summary>
        [AddToPageHistory]
        public ActionResult Update()
        {
            var model = new UpdateModel(ApplicationContext.CymeVikSettings);
            return View(model);
        }

        /// <summary>
        /// Process database configuration update.
        /// </summary>
        [HttpPost]
        public ActionResult Update(Web.App._mvc.Models.DatabaseConfiguration.UpdateModel model)
        {
            if (ModelState.IsValid)
            {
                ApplicationContext.CymeVikSettings.DbConnectionString = model.ConnectionString;
                ApplicationContext.CymeVikSettings.Save();
                ApplicationContext.ConfigurationStatus.Refresh();
            }
            return View(new UpdateModel(ApplicationContext.CymeVikSettings));
        }
    }
}
