/*
 * Builds account and notification emails (address verification, encounter due, forgot password,
 * forgot username, unlock account, welcome, scheduler not running) and queues them for sending.
 * Each public send method gathers the recipient, asks a private helper to build an
 * EmailTemplateContext with login and action URLs, and passes it to SendEmail. SendEmail picks the
 * template by portal or project, renders it, stores it as a pending email and starts the
 * ScheduleEmail job. Portal pages supply the URLs when a portal is given; otherwise the site-wide
 * URLs from ResourceContext.UrlProvider are used. An optional SqlContext is passed down to the
 * template lookup and the pending-email insert.
 */
using System;
using System.Collections.Generic;
using System.Web.Hosting;
using CymeVik.Business.Batch;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Settings;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Content;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Dao.Batch;

namespace CymeVik.Business.Services.Impl
{
	public class EmailServices
		: IEmailServices
	{
		#region Implementation of IEmailServices

		public Email Get( int emailId )
		{
			return EmailDAO.GetEmail( emailId );
		}

		public IList< Email > GetEmails( string username, EmailStatus status, DateTime? earliestCreateDate, DateTime? latestCreateDate )
		{
			return EmailDAO.GetEmails( username, status, earliestCreateDate, latestCreateDate );
		}

		public IList< Email > GetEmailsForSubject( int projectId, int subjectId )
		{
			return EmailDAO.GetEmailsForSubject( projectId, subjectId );
		}

		public Email SendEmailAddressVerificationEmail( Portal portal, IUser user, ISubject subject, SqlContext sqlContext = null )
		{
			// With no address there is nothing to send, so null is returned before SendEmail,
			// which would throw on an empty address.
			if( string.IsNullOrEmpty( user.EmailAddress ) )
			{
				return null;
			}

			// Use displayUser instead of user so emails have contact names
			if( subject != null )
			{
				// The id, username and address stay the user's own; only the name parts come from
				// the subject.
				IUser displayUser = new DisplayUser( user.UserId, user.Username, subject.FirstName, subject.MiddleInitial,
				                                     subject.LastName, user.EmailAddress );
				user = displayUser;
			}

			EmailTemplateContext context = GetEmailAddressVerificationContext( portal, user );
			return SendEmail( context, portal, EmailTemplateType.VerifyEmail, EmailPriority.High, sqlContext );
		}

		public Email SendEncounterDueEmail( Portal portal, NotificationRequest request, SqlContext sqlContext = null )
		{
			// The overload taking request.ProjectId is used so a project template can still be
			// found when portal is null.
			EmailTemplateContext context = GetEncounterDueContext( GetLoginUrl( portal ), portal, request );
			return SendEmail( context, request.ProjectId, portal, EmailTemplateType.EncounterDue, EmailPriority.High, sqlContext );
		}

		public Email SendForgotPasswordEmail( Portal portal, string username )
		{
			// A login attempt with empty credentials is used only to resolve the username to a
			// UserLogin and to read the error state of the account.
			LoginAttempt attempt = ServiceLocator<IAuthenticationServices>.Instance.Login( username, "", "", true, null, portal );
			// Returns null when the account error is not one ForgotPasswordEmailAllowed accepts,
			// when no login was found, or when the login has no email address.
			if( !ForgotPasswordEmailAllowed( attempt.Error ) || attempt.UserLogin == null || string.IsNullOrEmpty( attempt.UserLogin.UserEmailAddress ) )
			{
				return null;
			}

			User user = ServiceLocator<IUserServices>.Instance.Get( attempt.UserLogin.UserId );
			// With no SubjectId there is no subject, and the plain user is used as the recipient
			// instead of a DisplayUser.
			Subject subject = user.SubjectId == null
				? null
				: ServiceLocator<ISubjectServices>.Instance.GetSubject( user.UserId, user.SubjectId.Value );
			IUser emailUser = subject != null ? new DisplayUser( user.UserId, user.Username, subject.FirstName, subject.MiddleInitial, subject.LastName, user.EmailAddress ) : (IUser) user;
			EmailTemplateContext context = GetForgotPasswordContext( portal, emailUser );
			return SendEmail( context, portal, EmailTemplateType.ForgotPassword, EmailPriority.High );
		}

		public Email SendUnlockAccountEmail( Portal portal, string username )
		{
			LoginAttempt attempt = ServiceLocator<IAuthenticationServices>.Instance.Login( username, "", "", true, null, portal );
			// Unlike the forgot-password path, the login error is not checked here; only a missing
			// login or address stops the email.
			if( attempt.UserLogin == null || string.IsNullOrEmpty( attempt.UserLogin.UserEmailAddress ) )
			{
				return null;
			}

			User user = ServiceLocator<IUserServices>.Instance.Get( attempt.UserLogin.UserId );
			Subject subject = user.SubjectId == null ? null : ServiceLocator<ISubjectServices>.Instance.GetSubject( user.UserId, user.SubjectId.Value );
			IUser emailUser = subject != null ? new DisplayUser( user.UserId, user.Username, subject.FirstName, subject.MiddleInitial, subject.LastName, user.EmailAddress ) : (IUser) user;
			EmailTemplateContext context = GetUnlockAccountContext( portal, emailUser );
			return SendEmail( context, portal, EmailTemplateType.UnlockAccount, EmailPriority.High );
		}

		public virtual Email SendForgotUsernameEmail( Portal portal, string emailAddress )
		{
			EmailTemplateContext context = GetForgotUsernameContext( portal, emailAddress );
			// A null context means no user has this address, so nothing is queued.
			if( context == null )
			{
				return null;
			}

			return SendEmail( context, portal, EmailTemplateType.ForgotUsername, EmailPriority.High );
		}

		public void SendSchedulerNotRunningEmail()
		{
			string loginUrl = ResourceContext.UrlProvider.GetLoginUrl();
			// The template is looked up with neither a project nor a portal, so one shared
			// template serves all admins.
			EmailTemplate template = ServiceLocator< IEmailTemplateServices >.Instance.GetByType( null, null, EmailTemplateType.SchedulerNotRunning );
			List< DisplayUser > admins = UsersDAO.GetSystemAdminUsers();
			foreach( DisplayUser user in admins )
			{
				// Admins without an address are skipped rather than failing the whole loop.
				if( string.IsNullOrEmpty( user.EmailAddress ) )
				{
					continue;
				}

				EmailTemplateContext context = EmailTemplateContextFactory.SchedulerNotRunning( loginUrl, user );
				Email email = template.GetEmail( context, EmailPriority.High );
				// This path bypasses SendEmail, so the recipient is set on the rendered email
				// directly.
				email.To = user.EmailAddress;
				// Each admin gets a separate pending email, and the job start is requested once
				// per email.
				SavePendingEmailAndStartScheduleEmailJob( email );
			}
		}

		public Email SendWelcomeMessage( int projectId, Portal portal, ISubject subject, IUser user, SqlContext sqlContext = null )
		{
			// Inactive users and users without an address get no welcome email; null is returned.
			if( subject == null || user == null || !user.IsActive || string.IsNullOrEmpty( user.EmailAddress ) )
			{
				return null;
			}

			EmailTemplateContext context = GetWelcomeContext( projectId, portal, subject, user );
			return SendEmail( context, projectId, portal, EmailTemplateType.WelcomeEmail, EmailPriority.High, sqlContext );
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Allows the email when there is no error, or when the error is AccountLocked,
		/// PasswordExpired or EmailAddressNotVerified; any other error blocks it. For example, a
		/// locked account still receives the reset link, while an error outside these three returns
		/// false.
		/// </summary>
		private static bool ForgotPasswordEmailAllowed( CymeVikError error )
		{
			if( error == null )
				return true;

			if( error.ErrorDefinition != ErrorDefinition.Legacy.AccountLocked && error.ErrorDefinition != ErrorDefinition.Legacy.PasswordExpired )
			{
				return error.ErrorDefinition == ErrorDefinition.Legacy.EmailAddressNotVerified;
			}
			return true;
		}

		private static EmailTemplateContext GetEmailAddressVerificationContext( Portal portal, IUser user )
		{
			string loginUrl = GetLoginUrl( portal );
			string verifyEmailUrl = ResourceContext.UrlProvider.GetEmailAddressVerificationUrl();
			// The literal {token} placeholder is left in the URL; it is not filled in here.
			verifyEmailUrl += "P={token}";

			if( portal != null )
			{
				PortalPage verifyEmailPage = ServiceLocator< IPortalPageServices >.Instance.Get( portal.PortalId, PortalPageType.VerifyEmail, false );
				// A portal without a VerifyEmail page is treated as a configuration error and
				// throws, naming the portal.
				if( verifyEmailPage == null )
				{
					throw new Exception( "There is no VerifyEmail page defined for portal: " + portal.Name );
				}
				string verifyEmailPath = verifyEmailPage.Path;
				// The portal URL is built with an empty query, so "?P={token}" starts the query
				// string.
				verifyEmailUrl = PortalPageFunctionExecuter.CreateUrl( HostingEnvironment.ApplicationVirtualPath, portal, verifyEmailPath, portal.PreferredUrlType, "" );
				verifyEmailUrl += "?P={token}";
			}

			EmailTemplateContext context = EmailTemplateContextFactory.AccountVerification( portal, loginUrl, verifyEmailUrl, user );
			return context;
		}

		private static EmailTemplateContext GetEncounterDueContext( string loginUrl, Portal portal, NotificationRequest request )
		{
			string portalName;
			if( portal == null )
			{
				// Without a portal the name comes from the project: NameForSubjectDataEntry, or
				// ProjectName when that is empty.
				ProjectValue project = ServiceLocator< ICacheServices >.Instance.GetProjectValue( request.ProjectId );
				portalName = project.NameForSubjectDataEntry;
				if( string.IsNullOrEmpty( portalName ) )
				{
					portalName = project.ProjectName;
				}
			}
			else
			{
				portalName = portal.Name;
			}

			EmailTemplateContext context = EmailTemplateContextFactory.EncounterDue( loginUrl, portalName, request );
			return context;
		}

		private static EmailTemplateContext GetForgotPasswordContext( Portal portal, IUser user )
		{
			string loginUrl = GetLoginUrl( portal );
			string resetPasswordUrl = ResourceContext.UrlProvider.GetResetPasswordUrl();
			resetPasswordUrl += "P={token}";

			if( portal != null )
			{
				IPortalPageServices portalPageServices = ServiceLocator< IPortalPageServices >.Instance;
				PortalPage resetPasswordPage = portalPageServices.Get( portal.PortalId, PortalPageType.ResetPassword, false );
				string resetPasswordPath = resetPasswordPage.Path;
				resetPasswordUrl = PortalPageFunctionExecuter.CreateUrl( HostingEnvironment.ApplicationVirtualPath, portal, resetPasswordPath, portal.PreferredUrlType, "" );
				resetPasswordUrl += "?P={token}";
			}

			EmailTemplateContext context = EmailTemplateContextFactory.ForgotPassword( portal, loginUrl, resetPasswordUrl, user );
			return context;
		}

		private static EmailTemplateContext GetForgotUsernameContext( Portal portal, string emailAddress )
		{
			string loginUrl = GetLoginUrl( portal );
			// With no portal a null project id is passed to the address lookup.
			int? projectId = null;
			if( portal != null )
			{
				projectId = portal.ProjectId;
			}

			List< IUser > projectUsers = UsersDAO.GetUsersByEmailAddress( projectId, emailAddress );
			// All users matching the address go into one context; a null or empty result gives
			// null, which the caller treats as nothing to send.
			if( projectUsers != null && projectUsers.Count > 0 )
			{
				return EmailTemplateContextFactory.ForgotUsername( portal, loginUrl, projectUsers );
			}
			return null;
		}

		private static EmailTemplateContext GetUnlockAccountContext( Portal portal, IUser user )
		{
			string loginUrl = GetLoginUrl( portal );
			string unlockAccountUrl;
			// Same URL pattern as the verification and reset helpers: site-wide URL plus
			// "P={token}", or the portal's UnlockAccount page plus "?P={token}".
			if( portal == null )
			{
				unlockAccountUrl = ResourceContext.UrlProvider.GetUnlockAccountUrl();
				unlockAccountUrl += "P={token}";
			}
			else
			{
				IPortalPageServices portalPageServices = ServiceLocator< IPortalPageServices >.Instance;
				PortalPage unlockAccountPage = portalPageServices.Get( portal.PortalId, PortalPageType.UnlockAccount, false );
				string unlockAccountPath = unlockAccountPage.Path;
				unlockAccountUrl = PortalPageFunctionExecuter.CreateUrl( HostingEnvironment.ApplicationVirtualPath, portal, unlockAccountPath, portal.PreferredUrlType, "" );
				unlockAccountUrl += "?P={token}";
			}

			EmailTemplateContext context = EmailTemplateContextFactory.UnlockAccount( portal, loginUrl, unlockAccountUrl, user );
			return context;
		}

		private static string GetLoginUrl( Portal portal )
		{
			string url;
			if( portal == null )
			{
				url = ResourceContext.UrlProvider.GetLoginUrl();
			}
			else
			{
				// The portal's root URL is built with an empty path and then combined with the
				// path of its Login page.
				string portalUrl = PortalPageFunctionExecuter.CreateUrl( HostingEnvironment.ApplicationVirtualPath, portal, "", portal.PreferredUrlType, "" );
				string loginPath = ServiceLocator< IPortalPageServices >.Instance.GetPath( portal.PortalId, PortalPageType.Login );
				url = UrlUtils.Combine( portalUrl, loginPath );
			}
			return url;
		}

		private static EmailTemplateContext GetWelcomeContext( int projectId, Portal portal, ISubject subject, IUser user )
		{
			string loginUrl = GetLoginUrl( portal );
			ProjectValue project = ServiceLocator< ICacheServices >.Instance.GetProjectValue( projectId );
			// Unlike the forgot-password helper, no {token} placeholder is appended to this reset
			// URL.
			string resetPasswordUrl = ResourceContext.UrlProvider.GetResetPasswordUrl();

			if( portal != null )
			{
				// With a portal, the project is re-read from the portal's ProjectId, replacing the
				// one loaded for the projectId argument.
				project = ServiceLocator< ICacheServices >.Instance.GetProjectValue( portal.ProjectId );
				resetPasswordUrl = ResourceContext.UrlProvider.GetResetPasswordUrl();
			}

			EmailTemplateContext context = EmailTemplateContextFactory.WelcomeContext( loginUrl, resetPasswordUrl, project, portal, subject, user );
			return context;
		}

		internal static Email SendEmail( EmailTemplateContext context, Portal portal, EmailTemplateType templateType, EmailPriority priority, SqlContext sqlContext = null )
		{
			// The project id comes from the portal when there is one, and is null otherwise.
			int? projectId = portal != null ? portal.ProjectId : (int?) null;
			return SendEmail( context, projectId, portal, templateType, priority, sqlContext );
		}

		private static void SavePendingEmailAndStartScheduleEmailJob( Email email, SqlContext sqlContext = null )
		{
			// The email is stored as pending before the ScheduleEmail job is started.
			EmailDAO.AddPendingEmail( email, sqlContext );
			CymeVikScheduler.Instance.StartJob( JobType.ScheduleEmail );
		}

		private static Email SendEmail( EmailTemplateContext context, int? projectId, Portal portal, EmailTemplateType templateType, EmailPriority priority, SqlContext sqlContext = null )
		{
			// Callers check for an address first; reaching here without one is an error.
			if( string.IsNullOrEmpty( context.EmailAddress ) )
			{
				throw new Exception( "Email address cannot be null." );
			}

			// The new SqlContext wraps the optional outer one and is disposed when the using block
			// ends.
			using( SqlContext ctx = new SqlContext( sqlContext ) )
			{
				EmailTemplate template;
				// Without a portal the template is looked up by project id; with a portal, only by
				// portal id.
				if( portal == null )
				{
					template = ServiceLocator< IEmailTemplateServices >.Instance.GetByType( projectId, null, templateType, ctx );
				}
				else
				{
					template = ServiceLocator< IEmailTemplateServices >.Instance.GetByType( null, portal.PortalId, templateType, ctx );
				}

				// A missing template throws, naming the portal when there is one, so no email is
				// stored.
				if( template == null )
				{
					if( portal == null )
					{
						throw new Exception( string.Format( "Could not find a template of type ({0}).", templateType ) );
					}
					throw new Exception( string.Format( "Could not find a template of type ({0}) for Portal ({1})", templateType, portal.Name ) );
				}

				// The rendered email is stored as pending within the same SqlContext and is
				// returned to the caller.
				Email email = template.GetEmail( context, priority );
				SavePendingEmailAndStartScheduleEmailJob( email, ctx );

				return email;
			}
		}

		#endregion
	}
}
