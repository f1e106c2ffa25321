/*
 * Controller for the system administration pages, mostly returning views and partial views without
 * a model. DeleteDatabase drops the configured database using the SQL login supplied by the
 * caller. It then clears connection pools, reloads configuration and logs the Windows
 * administrator back in.
 */
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Db;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.App._mvc.Models.SystemConfiguration;
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Mvc;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;

namespace CymeVik.Web.App._mvc.Controllers
{
	public class SystemAdministrationController : Controller
	{
		public ActionResult DeleteDatabase(SqlLoginContext loginContext)
		{
			// Captured before the drop so the same administrator credentials are available for the
			// login after configuration is reloaded.
			var windowsAdmin = SecurityUtils.GetWindowsAdministratorCredentialsLoginContext();
			SqlExecutor executor = new SqlExecutor(ApplicationContext.CymeVikSettings.DbConnectionString);

			// The finally block removes the supplied SQL security from the executor even when the
			// drop throws.
			try
			{
				executor.SetSecurity(loginContext);
				executor.DropDatabase();
			}
			finally
			{
				executor.UnsetSecurity();
			}
			
			// Discards pooled connections so later requests do not reuse connections opened
			// against the dropped database.
			SqlConnection.ClearAllPools();
			SystemUtils.ReloadConfiguration();

			SecurityUtils.PerformWindowsAdminLogin(windowsAdmin.Username, windowsAdmin.Password);

			return null;
		}

		/// <summary>
		/// System administration page.
		/// </summary>
		public ActionResult Index()
		{
			return View();
		}

		/// <summary>
		/// The notification log.
		/// </summary>
		public ActionResult NotificationLog()
		{
			return PartialView();
		}

		/// <summary>
		/// The current sessions.
		/// </summary>
		public ActionResult SessionList()
		{
			return PartialView();
		}

		/// <summary>
		/// System summary panel.
		/// </summary>
		public ActionResult Summary()
		{
			return PartialView();
		}

		/// <summary>
		/// Table of configuration parameters.
		/// </summary>
		public ActionResult SystemConfiguration()
		{
			return PartialView();
		}

		/// <summary>
		/// The systems tools panel
		/// </summary>
		public ActionResult SystemTools()
		{
			var model = new SystemToolsModel(ApplicationContext.CymeVikSettings.DbConnectionString, ApplicationContext.ConfigurationStatus.DatabaseConfigurationStatus);
			return PartialView(model);
		}
	}
}
