/*
 * Decides where to send a portal user after a save. It walks an ordered list of redirect rules and
 * returns the URL of the first rule whose condition holds for the user read from the current
 * request's portal authentication cookie. The public GetAction parses each rule, resolves its page
 * path for the portal and hands the condition test to the private overload. Enrollment status is
 * fetched at most once per instance and reused by every screening and enrollment condition.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Portals;
using System.Web;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.CustomPortal
{
	/// <summary>
	/// Used to process actions after a succesfully processed portal
	/// </summary>
	public class PortalRedirectProcessor
	{
		/// <summary>
		/// Cache for GetEnrollmentStatus; once filled it is returned for any subjectId, so an
		/// instance should serve a single subject.
		/// </summary>
		private EnrollmentStatus? _enrollmentStatus;

		private string ApplicationPath { get; set; }

		/// <summary>
		/// Lazy loads the enrollment status for this subject.
		/// </summary>
		/// <param name="subjectId"></param>
		/// <returns></returns>
		private EnrollmentStatus GetEnrollmentStatus(int subjectId)
		{
			if(!_enrollmentStatus.HasValue)
			{
				_enrollmentStatus = ServiceLocator<IProjectSubjectServices>.Instance.GetEnrollmentStatus(Portal.ProjectId, subjectId);
			}

			return _enrollmentStatus.Value;
		}
		private readonly PortalUrlType _matchMethod;
		private readonly IEnumerable<string> _redirectAfterSaveArray;

		private Portal Portal { get; set; }

		public PortalRedirectProcessor (string applicationPath, IEnumerable<string> redirectAfterSaveArray, PortalUrlType matchMethod, Portal portal)
		{
			Portal = portal;

			ApplicationPath = applicationPath;
			_redirectAfterSaveArray = redirectAfterSaveArray;
			_matchMethod = matchMethod;
		}

		/// <summary>
		/// Finds which page should be returned given the ApplicationPath, portal, RedirectAfterSaveRules, and the subject for whom to process
		/// </summary>
		/// <returns></returns>
		public string GetAction()
		{
			// No rules means no redirect, which is signalled by null.
			if(_redirectAfterSaveArray == null)
				return null;

			var portalPageServices = ServiceLocator<IPortalPageServices>.Instance;

			// Order matters: the first matching rule wins, e.g. rules [Enrolled, NotInProject] for
			// an enrolled subject return the Enrolled page even if NotInProject would also hold.
			foreach(var redirectRule in _redirectAfterSaveArray)
			{
				var behavior = PortalBehavior.Parse(redirectRule);

				// The page path is looked up for every rule that is tried, before its condition is
				// tested.
				var pagePath = portalPageServices.GetPath(Portal.PortalId, behavior.Action);

				var url = GetAction(Portal, behavior.Type, _matchMethod, pagePath);

				if(url != null)
					return url;
			}
			
			return null;
		}

		private string GetAction(Portal portal, PortalRedirectCondition redirectCondition, PortalUrlType matchMethod, string pagePath)
		{
			var isRedirect = false;
			var encryptedPart = "";

			var foundUser = PortalAuthenticationCookie.FromCurrentRequest().UserInfo;

			// Conditions not handled here leave isRedirect false, so such rules never redirect.
			switch(redirectCondition)
			{
				case PortalRedirectCondition.AccountNotVerified:
					isRedirect = !ServiceLocator<IUserServices>.Instance.Get(foundUser.UserId, false).IsVerified;
					break;

				case PortalRedirectCondition.Enrolled:
					isRedirect = GetEnrollmentStatus(foundUser.SubjectId) == EnrollmentStatus.Enrolled;
					break;

				case PortalRedirectCondition.ScreeningStatusInScreening:
					isRedirect = GetEnrollmentStatus(foundUser.SubjectId) == EnrollmentStatus.InScreening;
					break;

				case PortalRedirectCondition.ScreeningStatusPassed:
					isRedirect = GetEnrollmentStatus(foundUser.SubjectId) == EnrollmentStatus.PassedScreening;
					break;

				case PortalRedirectCondition.ScreeningStatusFailed:
					isRedirect = GetEnrollmentStatus(foundUser.SubjectId) == EnrollmentStatus.FailedScreening;
					break;

				case PortalRedirectCondition.ScreeningStatusUnknown:
					isRedirect = GetEnrollmentStatus(foundUser.SubjectId) == EnrollmentStatus.Unknown;
					break;

				case PortalRedirectCondition.NotInProject:
					isRedirect = !ServiceLocator<IProjectSubjectServices>.Instance.IsSubjectInProject(portal.ProjectId, foundUser.SubjectId, null);
					break;
			}

			// A false condition yields null so the caller moves on to the next rule.
			if(isRedirect == false)
				return null;

			//path is already to our portal page so we don't have to look it up here.
			return PortalPageFunctionExecuter.CreateUrl(ApplicationPath, portal, pagePath, matchMethod, encryptedPart);
		}
	}
}
