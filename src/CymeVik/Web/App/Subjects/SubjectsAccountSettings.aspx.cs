/*
 * Edits a subject's login account and sends welcome and verification emails when a new, active
 * account with an email address is saved. If the subject has no user yet, an unsaved one is
 * created on the cached entity for the AccountSettings control to fill. The legacy-link flag and
 * the portal lookup are computed once per page instance and kept in nullable fields. The flag
 * chooses whether the emails go out without a portal or with the portal found for the subject's
 * project and site.
 */
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using System;
using System.Collections;
using System.Collections.Generic;

namespace CymeVik.Web.App.Subjects
{
	public partial class SubjectsAccountSettings : UpdateEntityBasePage<Subject>
	{
		/// <summary>
		/// Null means the portal lookup has not run yet; false means it ran and found no portal, so
		/// _portal stays null.
		/// </summary>
		private bool? _hasPortal;
		private Portal _portal;
		/// <summary>
		/// Null means not yet computed.
		/// </summary>
		private bool? _showLegacySendWelcomeLink;

		#region AccountSettings

		protected User UserObject
		{
			get
			{
				Subject subject = Entity;
				// The new user is attached to the cached subject, so later reads and the save in
				// OnSave all use the same object.
				if (subject.User == null)
				{
					subject.User = new User(UserId, CustomerId, UserType.Subject);
					subject.User.SubjectId = subject.SubjectId;
				}

				return subject.User;
			}
		}

		protected bool ShowLegacySendWelcomeLink
        {
			get
			{
				if (!_showLegacySendWelcomeLink.HasValue)
				{
					// A user with no stored password gets the non-legacy emails; otherwise the
					// project's AllowSubjectsToLogin setting decides.
					if (Entity.User == null || string.IsNullOrEmpty(Entity.User.Password))
					{
						_showLegacySendWelcomeLink = false;
					}
					else
					{
						int projectId = Entity.Enrollment.ProjectSubject.ProjectId;
						ProjectValue projectValue = ProjectValueCache.GetValue(projectId);
						_showLegacySendWelcomeLink = projectValue.AllowSubjectsToLogin;
                    }
				}
				return _showLegacySendWelcomeLink.Value;
            }
        }

		protected Portal Portal
		{
			get
			{
				InitializePortalData();
				return _portal;
			}
		}

		private void InitializePortalData()
		{
			if (!_hasPortal.HasValue)
			{
				ProjectSubjectLegacy projectSubject = Entity.Enrollment.ProjectSubject;
				IPortalServices portalServices = ServiceLocator<IPortalServices>.Instance;
				// Looks up the portal for the subject's enrollment project and site; a null id
				// means none was found.
				int? portalId = portalServices.GetPortalIdForSiteOrDefault(projectSubject.ProjectId, projectSubject.SiteId);
				_hasPortal = portalId != null;

				if (portalId != null)
				{
					_portal = portalServices.Get(portalId.Value, false);
				}
			}
		}

		public override bool OnSave()
		{
			// The control writes its values into subject.User before that user is saved.
			AccountSettings.Save();

			Subject subject = Entity;
			// Read before UpdateData so the email check sees whether the user was new before this
			// save.
			bool isNewUser = subject.User.IsNew;
			SubjectManager.UpdateData(subject);
			if (isNewUser && subject.User.IsActive && !string.IsNullOrEmpty(subject.User.EmailAddress))
			{
				IEmailServices emailServices = ServiceLocator<IEmailServices>.Instance;
				if (ShowLegacySendWelcomeLink)
				{
					// On the legacy path both emails are sent with a null portal instead of the
					// looked-up one.
					emailServices.SendWelcomeMessage(ProjectValueCache.GetValue(ProjectId.Value), null, subject, subject.User);
					emailServices.SendEmailAddressVerificationEmail(ProjectValueCache.GetValue(ProjectId.Value), null, subject.User);
				}
				else
				{
					emailServices.SendWelcomeMessage(ProjectValueCache.GetValue(ProjectId.Value), Portal, subject, subject.User);
					emailServices.SendEmailAddressVerificationEmail(ProjectValueCache.GetValue(ProjectId.Value), Portal, subject.User);
				}
			}

			return true;
		}

		protected User AccountSettings_GetData()
		{
			return UserObject;
		}

		#endregion

		#region DataCache

		protected override IDictionary GetDataCacheParameters()
		{
			IDictionary cacheParameters = ContextManager.Current.GetGlobalParameters();
			cacheParameters.Add("includeUserInfo", true);
			cacheParameters.Add("usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles);
			// EntityId becomes "subjectId", which the subject loader reads; includeUserInfo is
			// true so the subject arrives with its User.
			cacheParameters.Add("subjectId", EntityId);
			return cacheParameters;
		}

		#endregion

		#region Entity

		protected override Subject GetEntity()
		{
			return DataCache.GetCachedObject<int, IList<UserRoleAssignment>, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
		}

		#endregion

		protected void ResetFailedAttempts_Click(object sender, EventArgs e)
		{
			User user = Entity.User;
			ServiceLocator<IUserServices>.Instance.UnlockAccount(user.UserId, null);
			// Clears the counter on the loaded user as well, so the rebound page shows zero
			// without loading the subject again.
			user.FailedLoginAttempts = 0;
			ReDataBind();
		}
	}
}
