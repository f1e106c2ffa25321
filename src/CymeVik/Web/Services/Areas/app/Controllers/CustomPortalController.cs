/*
 * Serves custom portal pages. Each action resolves the portal and the page, builds a PageModel
 * whose executer comes from the request values, and renders the shared "Page" view. Links carrying
 * a token pass it in the P request value, and VerifySpecialParameters checks it against a token
 * type chosen from the page type. An exception thrown in an action reaches OnException, which logs
 * it and renders the portal's error page instead. The portal comes from a CustomPortalException,
 * or otherwise from the portalId request value.
 */
using System;
using System.Web;
using System.Web.Mvc;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.Mvc.ActionFilters;
using CymeVik.Web.UI.CustomPortal;
using CymeVik.Web.UI.HttpModules;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.Services.Areas.portal.Controllers;
using SystemUtils = CymeVik.Web.UI.Utils.SystemUtils;

namespace CymeVik.Web.Services.Areas.app.Controllers
{
	public class CustomPortalController : Controller
	{
		/// <summary>
		/// These are resolved once, when the type loads, and are then shared by every request.
		/// </summary>
		private static readonly IPortalPageServices PortalPageServices = ServiceLocator<IPortalPageServices>.Instance;
		private static readonly IPortalServices PortalServices = ServiceLocator<IPortalServices>.Instance;

		public ActionResult Page(CustomPortalRequestModel requestModel, bool downloadReport = false)
		{
			// GetPortalPage returns null for an unknown path, which becomes a
			// CustomPortalException so that this portal's error page is shown.
			var portal = GetPortal(requestModel.PortalId);
			var portalPage = GetPortalPage(portal.PortalId, requestModel.PagePath);
			
			if (portalPage == null)
				throw new CustomPortalException("Page not found: " + requestModel.PagePath, portal);

			// An Error page rethrows the exception stored in the session, wrapped with the
			// request's error text, so that OnException renders it like any other failure.
			if (portalPage.PageType == PortalPageType.Error)
			{
				var e = SystemUtils.GetExceptionFromSession();
				throw new CustomPortalException(requestModel.Error, e, portal, null);
			}

			if (portalPage.PageType == PortalPageType.ResendVerificationEmail)
			{
				// This page type needs UserId in the request. The email is sent only to an active
				// user who has an address on file.
				var user = ServiceLocator<IUserServices>.Instance.Get(requestModel.UserId.Value, false);
				if (user != null && user.IsActive && !string.IsNullOrEmpty(user.EmailAddress))
				{
					ServiceLocator<IEmailServices>.Instance.SendEmailAddressVerificationEmail(null, portal, user);
				}
			}

			if (ShouldForceLogin(portalPage))
			{
				PortalAuthentication.Instance.SignOut();

				var loginPagePath = PortalPageServices.GetPath(portal.PortalId, PortalPageType.Login);
				if (string.IsNullOrEmpty(loginPagePath))
					throw new Exception("There is no login page defined for this portal.");
				return Redirect(GetRedirectUrl(portal, loginPagePath, requestModel.UrlMatchMethod));
			}


			var pageModel = CreatePageModel(requestModel, portal, portalPage);

			// With no P value this is null and the page keeps the executer's request user. A valid
			// token replaces that user with the token's user.
			var securityToken = VerifySpecialParameters(portal, portalPage);
			if (securityToken != null)
			{
				pageModel.Executer.User = ServiceLocator<IUserServices>.Instance.Get(securityToken.UserId, false);
			}


			return View("Page", pageModel);
		}

		public ActionResult UnlockAccount(string p, CustomPortalRequestModel requestModel)
		{
			// The portal and page come from the request context rather than from the request
			// model, so that context must be set before this action runs.
			var portal = PortalPageRequestContext.Current.Portal;
			var portalPage = PortalPageRequestContext.Current.Page;

			// VerifySpecialParameters returns null when P is absent, so this line needs the token
			// to be present. An expired or unreadable token throws before any account is unlocked.
			int userId = VerifySpecialParameters(portal, portalPage).UserId;
			
			ServiceLocator<IUserServices>.Instance.UnlockAccount(userId, null);

		    return PageAction(requestModel, portal, portalPage);
		}

		[DoNotUpdateLogoutTime]
		[HttpPost]
		public void UpdateSessionTime(int remainingSeconds)
		{
			// Moves the logout time on the current portal auth cookie to match the seconds the
			// client reports as remaining.
			var portalAuthCookie = PortalAuthenticationCookie.FromCurrentRequest();
			PortalAuthentication.Instance.UpdateLogoutTime(portalAuthCookie, "", remainingSeconds);
		}

		public ActionResult VerifyEmail(string p, CustomPortalRequestModel requestModel)
		{
			var portalPagePath = requestModel.PagePath;

			var portal = GetPortal(requestModel.PortalId);
			var portalPage = PortalPageServices.GetByPath(portal.PortalId, portalPagePath, true);

			// A page path that does not resolve still carries a verify-email token; the null page falls back below.
			var securityToken = VerifySpecialParameters(portal, portalPage ?? new PortalPage { PageType = PortalPageType.VerifyEmail });

			var userId = securityToken.UserId;
			var user = ServiceLocator<IUserServices>.Instance.Get(userId, false);

			if (user == null)
				throw new Exception("This account no longer exits");

			var ipAddress = Request.ServerVariables["REMOTE_ADDR"];
			// The same login attempt is used below, both to check for an expired password and to
			// set the auth cookie.
			var loginAttempt = ServiceLocator<IAuthenticationServices>.Instance.GetLoginAttempt(user.Username, ipAddress, portal);
			var loginResult = loginAttempt.SubjectLoginResult;
			ServiceLocator<IUserServices>.Instance.VerifyEmailAddress(userId, portal, requestModel.UrlMatchMethod);

			// When the password has expired, the user is not signed in. A five-minute
			// SetVerifiedEmailAccountPassword token is issued instead, and the user is sent to the
			// change-password page, where VerifySpecialParameters accepts exactly that token type.
			if(loginResult.IsPasswordExpired)
			{
			    var page = PortalPageServices.Get(requestModel.PortalId, PortalPageType.ChangePassword, false,
			        true);
			    if (page == null)
			        throw new Exception("Could not find portal page of type: " + PortalPageType.ChangePassword);

			    var token = new ExpiringSecurityToken(securityToken.UserId, SecurityTokenType.SetVerifiedEmailAccountPassword, DateTime.Now.AddMinutes(5));

                var changePasswordUrl = PortalPageFunctionExecuter.CreateUrl(Request.ApplicationPath, portal, page.Path, requestModel.UrlMatchMethod, $"p={token.Token}", false);

				return Redirect(changePasswordUrl);
			}
			
			//Sign user in
			PortalAuthentication.Instance.SetAuthCookie(loginAttempt);

			// When the path matched no page, a minimal page with fixed text is rendered so that
			// the user still sees a confirmation.
			if (portalPage == null)
			{
				portalPage = new PortalPage { ConsolidatedTemplate = "Email Verified!" };
			}
		    
			return PageAction(requestModel, portal, portalPage);
		}

		#region Helpers

	    protected override void OnException(ExceptionContext filterContext)
	    {
	        if (filterContext == null) return;

	        // A null Exception is replaced so that both logging and the error page have something
	        // to show.
	        var exc = filterContext.Exception ?? new Exception("An unknown error has occurred.");
            //Log the exception
            SystemUtils.LogUnhandledException(exc);
            
            Portal portal;
            // A CustomPortalException carries its own portal, and the innermost exception is shown
            // so the message reflects the underlying cause.
            if (exc is CustomPortalException)
            {
                portal = ((CustomPortalException)exc).Portal;
                exc = CymeVik.Common.Core.Utils.ExceptionUtils.GetInnerMostException(exc);

            }
            else
            {
                // Any other exception falls back to the portalId request value.
                portal = GetPortal(CymeVik.Common.Core.TypeConvert.ChangeType<int>(Request["portalId"]));
            }

            //Find the error page for this portal
            var pageModel = new PageModel();
            // A portal with no error page gets a built-in template that contains the #ErrorMessage
            // marker.
            var page = PortalPageServices.Get(portal.PortalId, PortalPageType.Error, true, true);
            if (page == null)
            {
                page = new PortalPage
                {
                    ConsolidatedTemplate =
                        "<htm><body><div><h3>An error has occurred.</h3><hr/><p class='center'>#ErrorMessage</p></div></body></html>"
                };
            }

            var matchMethod = CymeVik.Common.Core.TypeConvert.ChangeType<PortalUrlType>(Request["UrlMatchMethod"]);
            pageModel.UrlMatchMethod = matchMethod;
            pageModel.Page = page;

            //Get an executer for the page
            pageModel.Executer = CustomPortalUtils.GetExecuter(Request.ApplicationPath, portal, pageModel.Page, pageModel.UrlMatchMethod);
            pageModel.Executer.Exception = exc; //Include the exception info

            
            // The exception is marked handled and Result is set before the base call, so the
            // portal error page is what gets rendered.
            filterContext.ExceptionHandled = true;
            filterContext.Result = View("Page", pageModel);

            //Make sure this happens last
            base.OnException(filterContext);
	    }
		private WebPortalPageFunctionExecutor CreateExecutorFromRequestModel(CustomPortalRequestModel requestModel, Portal portal, PortalPage page)
		{
			var userId = requestModel.UserId;
			Identity? variableGroupId = (Identity)requestModel.VariableGroupId;
			
			return CustomPortalUtils.GetExecuter(
				Request.ApplicationPath,
				portal, 
				page, 
				requestModel.UrlMatchMethod, 
				userId,
				requestModel.IntervalId,
				requestModel.EncounterId,
				variableGroupId,
				requestModel.ReportId
			);
		}
		private PageModel CreatePageModel(CustomPortalRequestModel requestModel, Portal portal, PortalPage page)
		{
			var executer = CreateExecutorFromRequestModel(requestModel, portal, page);
			return new PageModel(requestModel.UrlMatchMethod, portal, page, executer);
		}
	    
		/// <summary>
		/// Reuses the request context's portal when its id matches, and otherwise loads the portal
		/// by id.
		/// </summary>
		private static Portal GetPortal(int portalId)
		{
			var portalContext = PortalPageRequestContext.Current;
			var portal = portalContext == null ? null : portalContext.Portal;
			if (portal != null && portal.PortalId == portalId)
				return portal;

			return PortalServices.Get(portalId);
		}
		/// <summary>
		/// Uses the same reuse rule as GetPortal, except that the cached page must match both the
		/// portal id and the path.
		/// </summary>
		private static PortalPage GetPortalPage(int portalId, string pagePath)
		{
			var portalContext = PortalPageRequestContext.Current;
			var portalPage = portalContext == null ? null : portalContext.Page;
			if (portalPage != null && portalPage.PortalId == portalId && portalPage.Path == pagePath)
				return portalPage;

			return PortalPageServices.GetByPath(portalId, pagePath, true);
		}

		private string GetRedirectUrl(Portal portal, string pagePath, PortalUrlType matchMethod, string queryString = "")
		{
			return PortalPageFunctionExecuter.CreateUrl(Request.ApplicationPath, portal, pagePath, matchMethod, queryString);
		}

		private ActionResult PageAction(CustomPortalRequestModel requestModel, Portal portal, PortalPage page)
		{
			var pageModel = CreatePageModel(requestModel, portal, page);
			return View("Page", pageModel);
		}

		private static bool ShouldForceLogin(PortalPage page)
		{
			return false;
		}

		private SecurityToken VerifySpecialParameters(Portal portal, PortalPage page)
		{
			// The token is read from the P request value, which the Request indexer looks up
			// across the query string, form, cookies and server variables.
			string token = Request[ MvcRequestParameter.P.ToString() ];
			if (string.IsNullOrEmpty(token))
				return null;


			var tokenType = SecurityTokenType.None;
			// The page type decides which token type is accepted; for example, a VerifyEmail page
			// maps to VerifyEmailAddress. A null page or any other type leaves None.
			switch (page?.PageType)
			{
				case PortalPageType.ResetPassword:
					tokenType = SecurityTokenType.ResetPassword;
					break;
				case PortalPageType.ChangePassword:
					tokenType = SecurityTokenType.SetVerifiedEmailAccountPassword;
					break;
				case PortalPageType.VerifyEmail:
					tokenType = SecurityTokenType.VerifyEmailAddress;
					break;
				case PortalPageType.UnlockAccount:
					tokenType = SecurityTokenType.UnlockAccount;
					break;
			}

			// An invalid token becomes a CustomPortalException, which is rethrown unchanged so
			// that OnException shows the portal's error page. Any other parsing failure becomes a
			// generic corrupt-token error.
			try
			{
				var parameter = new ExpiringSecurityToken(token, tokenType);
				if (!parameter.Valid)
				{
					throw new CustomPortalException("Link has expired", portal, page);
				}
				else
				{
					return parameter;
				}
			}
			catch (CustomPortalException)
			{
				throw;
			}
			catch
			{
				throw new Exception("Security token is corrupt. Please ensure that the entire token is included in the URL.");
			}
		}

		#endregion

	}
}
