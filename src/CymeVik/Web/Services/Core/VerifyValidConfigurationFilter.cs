/*
 * Blocks Web API actions while the application's configuration is invalid, by throwing a
 * WebApiException with a server configuration error before the action runs. An action or
 * controller marked AllowInvalidConfiguration may still run, but only for a signed-in user with
 * system administration permission. With nobody signed in, it runs only for a Post whose model
 * asks to log in as Windows admin.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Authorizations;
using CymeVik.Web.UI.Security;

using System;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;

namespace CymeVik.Web.Services.Core
{
	/// <summary>
	/// Web.Api Filter that verifies that the site is fully configured.
	/// </summary>
	public class VerifyValidConfigurationFilter: ActionFilterAttribute
	{
		private static readonly object LockObject = new object();

		/// <summary>
		/// Called when [action executing].
		/// </summary>
		/// <param name="actionContext">The controller context.</param>
		public override void OnActionExecuting(HttpActionContext actionContext)
		{
			// The status is checked once without the lock, so valid configurations pay no locking
			// cost; it is checked again inside the lock.
			if (!ApplicationContext.ConfigurationStatus.IsValid && !AllowInvalidConfiguration(actionContext)) {
				lock (LockObject) {
					var status = ApplicationContext.ConfigurationStatus;
					// A version mismatch may have been resolved since it was recorded, so the
					// database status is refreshed and the check repeated before failing. The lock
					// keeps concurrent requests from refreshing at the same time.
					if (!status.IsValid && status.DatabaseConfigurationStatus.Status == DatabaseStatus.VersionMismatch) {
						// refresh as users may have updated
						status.DatabaseConfigurationStatus.Refresh();
					}
					if (!status.IsValid) {
						throw new WebApiException(ErrorDefinition.Legacy.ServerConfigurationError.ToError(
							GetConfigurationStatusErrors,
							"3.172.0054",
							status.DatabaseConfigurationStatus.Version));
					}
				}
			}

			base.OnActionExecuting(actionContext);
		}

		private static string GetConfigurationStatusErrors {
			get {
				// Any exception thrown while reading the error text is swallowed and yields an
				// empty string, so building the error message cannot throw here.
				try {
					return ApplicationContext.ConfigurationStatus.Errors;
				} catch {}
				return "";
			}
		}

		private static bool AllowInvalidConfiguration(HttpActionContext actionContext)
		{
			var actionAttributes = actionContext.ActionDescriptor.GetCustomAttributes<AllowInvalidConfigurationAttribute>();
			var controllerAttributes = actionContext.ControllerContext.ControllerDescriptor.GetCustomAttributes<AllowInvalidConfigurationAttribute>();
			if (actionAttributes.Count == 0 && controllerAttributes.Count == 0) return false;

			// check if user has site admin permission
			if (CymeVikPrincipal.Current == null) return IsTryingToLogInAsWindowsAdmin(actionContext);
			return CymeVikPrincipal.Current.SecurityContext.HasPermissions(null, null, null, UserPermission.SystemAdministration);
		}

		private static bool IsTryingToLogInAsWindowsAdmin(HttpActionContext actionContext)
		{
			if (!string.Equals(actionContext.ActionDescriptor.ActionName, "Post", StringComparison.InvariantCultureIgnoreCase)) return false;

			object value;
			// Only an argument named "model" of type AuthorizationPostModel is considered; any
			// other argument shape returns false.
			if (actionContext.ActionArguments.TryGetValue("model", out value)) {
				var model = value as AuthorizationPostModel;
				if (model != null) return model.WindowsAdmin;
			}
			return false;
		}
	}
}
