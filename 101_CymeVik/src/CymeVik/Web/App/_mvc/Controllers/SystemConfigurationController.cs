/*
 * MVC controller for the system configuration screens. Its views are built from
 * ApplicationContext's database settings and configuration status, and its setup actions run
 * through ISystemServices. Creating the log directory and granting file permissions both act with
 * the Windows administrator login context, refresh ApplicationContext.ConfigurationStatus, and
 * then redirect to the wizard. The wizard sends the user to database configuration while the
 * database status has errors, so database setup comes first. SetupLogDirectory and
 * TestSmtpSettings answer with a JSON string, which is empty when no error message was produced.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Db;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Mvc.ActionFilters;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.App._mvc.Core;
using CymeVik.Web.App._mvc.Models.SystemConfiguration;
using System;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using SystemUtils = CymeVik.Web.UI.Utils.SystemUtils;

namespace CymeVik.Web.App._mvc.Controllers
{
	public class SystemConfigurationController : Controller
	{
		//-------------------------------------------------------------------------------------------
		//
		// Public methods...
		//
		//-------------------------------------------------------------------------------------------
		#region Public Methods

		public ActionResult Configuration()
		{
			return PartialView(new ConfigurationModel(ApplicationContext.CymeVikDbSettings));
		}

		public ActionResult CreateLogDirectory()
		{
			// Performs the action with the Windows administrator login context from
			// GetLoginContextFromSession, not with the signed-in user.
			ServiceLocator<ISystemServices>.Instance.CreateLogDirectory(GetLoginContextFromSession());

			// Refreshed before the redirect so the wizard page reads a status that reflects the
			// change just made.
			ApplicationContext.ConfigurationStatus.Refresh();

			// The redirect is sent through the page-link URL creator, so the action has no result
			// of its own and returns null.
			PageLinks.SystemConfiguration.Wizard.UrlCreator().Redirect();

			return null;
		}

		public ActionResult GrantFilePermissions()
		{
			// Permissions are granted for the Windows identity this request is currently running
			// under.
			WindowsIdentity identity = WindowsIdentity.GetCurrent();
			ServiceLocator<ISystemServices>.Instance.GrantFilePermissions(identity, GetLoginContextFromSession());

			ApplicationContext.ConfigurationStatus.Refresh();

			PageLinks.SystemConfiguration.Wizard.UrlCreator().Redirect();

			return null;
		}

		/// <summary>
		/// Adds the log directory.  Determines if the current request accessing the
		/// "set up log directory" and performs a login if not a windows administrator
		/// </summary>
		public ActionResult SetupLogDirectory(string directory)
		{
			// A caller who is not a Windows administrator must supply superuser credentials in the
			// username and password request fields. Any non-empty error message from that login is
			// returned as JSON, and the directory is not set up.
			if (!SecurityUtils.IsWindowsAdministrator())
			{
				HttpRequest request = HttpContext.Current.Request;
				string username = request["username"];
				string password = request["password"];
				string errorMessage = SecurityUtils.PerformSuperUserLogin(username, password);
				if (!String.IsNullOrEmpty(errorMessage))
				{
					return Json(errorMessage);
				}
			}

			LoginContext loginContext = GetLoginContextFromSession();
			WindowsIdentity identity = WindowsIdentity.GetCurrent();
			ServiceLocator<ISystemServices>.Instance.SetupLogDirectory(identity, loginContext, directory);

			// An empty JSON string matches the error-message convention above and means no error
			// occurred.
			return Json("");
		}
		
		/// <summary>
		/// Summary field configuration
		/// </summary>
		public ActionResult Summary()
		{
			var model = new SummaryModel(ApplicationContext.CymeVikDbSettings, ApplicationContext.ConfigurationStatus);
			return PartialView(model);
		}
		
		public ActionResult SystemTools()
		{
			var model = new SystemToolsModel(ApplicationContext.CymeVikSettings.DbConnectionString, ApplicationContext.ConfigurationStatus.DatabaseConfigurationStatus);
			return PartialView(model);
		}

		public ActionResult TestSmtpSettings(string server, string domain, string username, string password, int port, string emailAddress)
		{	
			string errorMessages = ServiceLocator<ISystemServices>.Instance.TestSettings(server, domain, username, password, port, emailAddress);
			// A null result from the SMTP test is turned into an empty string, so the caller
			// receives a string in both cases.
			return Json((errorMessages != null) ? errorMessages : "");
		}

		#endregion

		//-------------------------------------------------------------------------------------------
		//
		// Update methods...
		//
		//-------------------------------------------------------------------------------------------
		#region Public Methods

		[AddToPageHistoryAttribute]
		public ActionResult Update()
		{
			return View(new ConfigurationModel(ApplicationContext.CymeVikDbSettings));
		}

		[HttpPost]
		public ActionResult Update(ConfigurationModel model)
		{
			// Settings are copied onto ApplicationContext and saved only when model binding
			// validated. Invalid input just redisplays the form with its errors.
			if (ModelState.IsValid)
			{
				model.Update(ApplicationContext.CymeVikDbSettings);
				ApplicationContext.CymeVikDbSettings.Save();

				// Only Windows administrators get a re-evaluated configuration status. Other users
				// see the saved settings with the status unchanged.
				if (SecurityUtils.IsWindowsAdministrator())
				{
					ApplicationContext.ConfigurationStatus.Refresh();
				}
			}

			return View(model);
		}
		
		[AddToPageHistoryAttribute]
		public ActionResult Wizard()
		{
			// While the database configuration has errors, the user is sent to database
			// configuration instead of being shown the wizard.
			if (ApplicationContext.ConfigurationStatus.DatabaseConfigurationStatus.HasErrors)
			{
				PageLinks.DatabaseConfiguration.Index.UrlCreator().Redirect();
				return null;
			}

			return View();
		}

		#endregion

		#region Private Methods
		
		/// <summary>
		/// Returns the Windows administrator credential login context, which all three setup
		/// actions in this controller pass to ISystemServices.
		/// </summary>
		private LoginContext GetLoginContextFromSession()
		{
			return SecurityUtils.GetWindowsAdministratorCredentialsLoginContext();
		}

		#endregion
	}
}
