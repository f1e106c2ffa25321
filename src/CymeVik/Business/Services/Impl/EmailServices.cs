using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Hosting;
using CymeVik.Business.Batch;
using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Portals;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using CymeVik.Data.Dao.Batch;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;
using User = CymeVik.Business.Security.User;

namespace CymeVik.Business.Services.Impl
{
  using Email = CymeVik.Business.Batch.Email;
  /// <summary>
  /// Contains all the methods performable on an eamil
  /// </summary>
  public class EmailServices : IEmailServices
  {
    /// <summary>
    /// Retrieves an email.
    /// </summary>
    /// <param name="emailId">The email identifier.</param>
    /// <returns>
    /// an <see cref="Email" />
    /// </returns>
    public Email Get(int emailId)
    {
      return EmailDAO.GetEmail(emailId);
    }

    /// <summary>
    /// Gets a list of emails which match the filter criteria.
    /// </summary>
    /// <param name="userId">The optional user identifier.</param>
    /// <param name="username">The optional username.</param>
    /// <param name="status">The email status.</param>
    /// <param name="earliestCreateDate">The earlist create date.</param>
    /// <param name="latestCreateDate">The latest create date.</param>
    /// <returns>
    /// the list of emails.
    /// </returns>
    public IList<Email> GetEmails(
        int? userId, string username, EmailStatus status, DateTime? earliestCreateDate, DateTime? latestCreateDate)
    {
      return EmailDAO.GetEmails(userId, username, status, earliestCreateDate, latestCreateDate);
    }

    /// <summary>
    /// Get a list a email for a particular subject
    /// </summary>
    /// <param name="projectId">The id of the project</param>
    /// <param name="subjectId">The id of the subject</param>
    /// <returns>the list of Emails</returns>
    public IList<Email> GetEmailsForSubject(int projectId, int subjectId)
    {
      return EmailDAO.GetEmailsForSubject(projectId, subjectId);
    }

    /// <summary>
    /// Send a Device authentication email since the user device is not recognized
    /// </summary>
    /// <param name="user">User containing the email address send the email</param>
    /// <param name="code">Six digit random code</param>
    /// <returns>The Email that was sent.</returns>
    public Email SendDeviceAuthenticationCode(IUser user, string code)
    {
      return SendEmail(EmailTemplateContextFactory.DeviceAuthentication(user, code), null, null,
          EmailTemplateType.DeviceAuthenticationCode, EmailPriority.High);
    }

    /// <summary>
    /// Sends the email address verification email.
    /// </summary>
    /// <param name="project">The project.</param>
    /// <param name="portal">The portal (optional). If not given the link is determined by other means.</param>
    /// <param name="user">The user.</param>
    /// <param name="sqlContext">The SQL context.</param>
    /// <returns>The email that was sent.</returns>
    public Email SendEmailAddressVerificationEmail(IProject project, Portal portal, IUser user, SqlContext sqlContext = null)
    {
      // A user with no address gets no email and no error, which keeps SendEmail's empty-address
      // exception from firing.
      if (string.IsNullOrEmpty(user.EmailAddress))
        return null;

      EmailTemplateContext context = GetEmailAddressVerificationContext(project, portal, user);
      return SendEmail(context, project?.ProjectId, portal, EmailTemplateType.VerifyEmail, EmailPriority.High, sqlContext);
    }
    /// <summary>
    /// Builds and sends the encounter due email.
    /// </summary>
    /// <param name="project">The project.</param>
    /// <param name="portal">The portal.</param>
    /// <param name="request">The request.</param>
    /// <param name="sqlContext">The SQL context.</param>
    public Email SendEncounterDueEmail(IProject project, Portal portal, NotificationRequest request, SqlContext sqlContext = null)
    {
      string loginUrl = GetLoginUrl(project, portal);
      EmailTemplateContext context = GetEncounterDueContext(project, portal, loginUrl, request);
      return SendEmail(context, request.ProjectId, portal, EmailTemplateType.EncounterDue, EmailPriority.High, sqlContext);
    }

    /// <summary>
    /// Sends the forgot password email.
    /// </summary>
    /// <param name="project">The project.</param>
    /// <param name="portal">The portal (optional). If not given the link is determined by other means.</param>
    /// <param name="username">The username.</param>
    /// <returns>The email that was sent. May be null if user does not have an email address.</returns>
    public Email SendForgotPasswordEmail(IProject project, Portal portal, string username)
    {
      LoginAttempt loginAttempt = ServiceLocator<IAuthenticationServices>.Instance.GetLoginAttempt(username, null, portal);
      // Only lock, forced password change or unverified email errors still allow the reset mail;
      // any other login error, or no address, returns null.
      if (!ForgotPasswordEmailAllowed(loginAttempt.Errors) || string.IsNullOrEmpty(loginAttempt.UserLogin?.EmailAddress))
        return null;

      // The full user is loaded by ID because the login attempt only carries the login record.
      User user = ServiceLocator<IUserServices>.Instance.Get(loginAttempt.UserLogin.UserId, false, null);
      EmailTemplateContext context = GetForgotPasswordContext(project, portal, user);
      return SendEmail(context, project?.ProjectId, portal, EmailTemplateType.ForgotPassword, EmailPriority.High);
    }

    /// <summary>
    /// Sends the unlock account email.
    /// </summary>
    /// <param name="project">The project.</param>
    /// <param name="portal">The portal (optional). If not given the link is determined by other means.</param>
    /// <param name="username">The username.</param>
    /// <returns>The email that was sent. May be null if user does not have an email address.</returns>
    public Email SendUnlockAccountEmail(IProject project, Portal portal, string username)
    {
      User user = ServiceLocator<IUserServices>.Instance.Get(username, false, false, false);
      if (string.IsNullOrEmpty(user?.EmailAddress))
        return null;

      EmailTemplateContext context = GetUnlockAccountContext(project, portal, user);
      return SendEmail(context, project?.ProjectId, portal, EmailTemplateType.UnlockAccount, EmailPriority.High);
    }

    /// <summary>
    /// Sends the forgot username email for the users associated with the given email address. Not guaranteed that
    /// users were found.
    /// </summary>
    /// <param name="project">The project (optional).</param>
    /// <param name="portal">The portal (optional).</param>
    /// <param name="emailAddress">The email address.</param>
    /// <returns>The email that was sent. May be null if no users are associated with the email address.</returns>
    public virtual Email SendForgotUsernameEmail(IProject project, Portal portal, string emailAddress)
    {
      EmailTemplateContext context = GetForgotUsernameContext(project, portal, emailAddress);
      // Null means no user matched the address, so no email is queued.
      if (context == null)
        return null;

      return SendEmail(context, project?.ProjectId, portal, EmailTemplateType.ForgotUsername, EmailPriority.High);
    }

    /// <summary>
    /// Sends the new conversation notification email.
    /// </summary>
    /// <param name="user">The user who will be sent the email.</param>
    /// <param name="project">The project (optional).</param>
    /// <param name="conversationId">The conversation identifier.</param>
    /// <param name="sqlContext">The SQL context.</param>
    /// <returns>
    /// The email that was sent.
    /// </returns>
    public Email SendNewConversationNotificationEmail(IUser user, IProject project, int conversationId, SqlContext sqlContext)
    {
      EmailTemplateContext context = GetNewConversationOrMessageContext(user, project, conversationId);
      if (context == null)
        return null;

      return SendEmail(context, project?.ProjectId, null, EmailTemplateType.NewConversation, EmailPriority.Normal, sqlContext);
    }

    /// <summary>
    /// Sends the new message notification email.
    /// </summary>
    /// <param name="user">The user who will be sent the email.</param>
    /// <param name="project">The project (optional).</param>
    /// <param name="conversationId">The conversation identifier.</param>
    /// <param name="sqlContext">The SQL context.</param>
    /// <returns>
    /// The email that was sent.
    /// </returns>
    public Email SendNewMessageNotificationEmail(IUser user, IProject project, int conversationId, SqlContext sqlContext)
    {
      EmailTemplateContext context = GetNewConversationOrMessageContext(user, project, conversationId);
      if (context == null)
        return null;

      return SendEmail(context, project?.ProjectId, null, EmailTemplateType.NewMessage, EmailPriority.Normal, sqlContext);
    }

    /// <summary>
    /// Send an email to the administrators informing them that the scheduler is not running
    /// </summary>
    public void SendSchedulerNotRunningEmail()
    {
      // Send a message to all site admins
      string url = ResourceContext.UrlProvider.GetLoginUrl(null);
      // The template is fetched once with no project or portal and reused for every admin.
      EmailTemplate template = ServiceLocator<IEmailTemplateServices>.Instance.GetByType(null, null,
          EmailTemplateType.SchedulerNotRunning);

      IList<DisplayUser> admins = UsersDAO.GetSystemAdminUsers();
      foreach (DisplayUser admin in admins)
      {
        // Admins without an address are skipped rather than failing the whole loop.
        if (!string.IsNullOrEmpty(admin.EmailAddress))
        {
          var context = EmailTemplateContextFactory.SchedulerNotRunning(url, admin);
          Email email = template.GetEmail(context, EmailPriority.High);
          // The recipient is set explicitly on each email generated from the shared template.
          email.To = admin.EmailAddress;
          SavePendingEmailAndStartScheduleEmailJob(email);
        }
      }
    }

    /// <summary>
    /// Sends the tango balance alert message.
    /// </summary>
    /// <param name="project">The project.</param>
    /// <returns>
    /// The email that was sent.
    /// </returns>
    public Email SendTangoBalanceAlertMessage(IProject project)
    {
      EmailTemplateContext context = GetTangoBalanceAlertContext(project);
      return SendEmail(context, null, null, EmailTemplateType.TangoBalanceAlert, EmailPriority.High);
    }

    /// <summary>
    /// Builds and sends the welcome email.
    /// </summary>
    /// <param name="project">The project.</param>
    /// <param name="portal">The portal.</param>
    /// <param name="subject">The subject.</param>
    /// <param name="user">The user.</param>
    /// <param name="sqlContext">The SQL context.</param>
    /// <returns>
    /// The email that was sent.
    /// </returns>
    public Email SendWelcomeMessage(IProject project, Portal portal, ISubject subject, IUser user, SqlContext sqlContext = null)
    {
      // Welcome mail goes only to an active user with an address and a subject; any other case
      // returns null instead of throwing.
      if (subject == null || user?.IsActive != true || string.IsNullOrEmpty(user.EmailAddress))
        return null;

      EmailTemplateContext context = GetWelcomeContext(project, portal, subject, user);
      // Unlike the other senders, project is dereferenced directly, so callers must pass a
      // non-null project.
      return SendEmail(context, project.ProjectId, portal, EmailTemplateType.Welcome, EmailPriority.High, sqlContext);
    }

    #region Other methods

    internal static bool ForgotPasswordEmailAllowed(ICollection<CymeVikError> errors)
    {
      // No errors at all means the login would succeed, so the reset mail is allowed.
      if (errors == null || errors.Count == 0)
        return true;

      ErrorDefinition[] allowedErrors =
      {
        ErrorDefinition.Legacy.AccountLocked,
        ErrorDefinition.Legacy.PasswordNeedsToChange,
        ErrorDefinition.Legacy.EmailAddressNotVerified
      };
      // Every error must be one of the allowed three; a single other error blocks the email.
      return errors.All(e => allowedErrors.Any(ae => ae == e.ErrorDefinition));
    }

    private static EmailTemplateContext GetEmailAddressVerificationContext(IProject project, Portal portal, IUser user)
    {
      string loginUrl = GetLoginUrl(project, portal);

      string url;
      // A portal link points to its VerifyEmail page and must supply "?", while the URL provider's
      // link already ends in a query start, so only "P=" is appended.
      if (portal != null)
      {
        PortalPage portalPage = ServiceLocator<IPortalPageServices>.Instance.Get(portal.PortalId, PortalPageType.VerifyEmail, false);
        // A portal without a VerifyEmail page cannot produce a link, so this fails instead of
        // sending a broken one.
        if (portalPage == null)
          throw new Exception("There is no VerifyEmail page defined for portal: " + portal.Name);

        string path = portalPage.Path;
        url = PortalPageFunctionExecuter.CreateUrl(HostingEnvironment.ApplicationVirtualPath, portal, path, portal.PreferredUrlType);

        // the ?P= is the url parameter that a destination website consumes {token} is replaced with the link validation token
        url += "?P={token}";
      }
      else
      {
        url = ResourceContext.UrlProvider.GetEmailAddressVerificationUrl(user.UserId, project?.Code);
        url += "P={token}";
      }

      return EmailTemplateContextFactory.AccountVerification(project, portal, loginUrl, url, user);
    }

    private static EmailTemplateContext GetEncounterDueContext(IProject project, Portal portal, string loginUrl, NotificationRequest notification)
    {
      string name;
      // Without a portal the data entry name is preferred, falling back to the project name when
      // empty; project must be non-null here.
      if (portal == null)
      {
        name = project.NameForSubjectDataEntry;
        if (string.IsNullOrEmpty(name))
          name = project.ProjectName;
      }
      else
      {
        name = portal.Name;
      }

      return EmailTemplateContextFactory.EncounterDue(loginUrl, name, notification);
    }

    private static EmailTemplateContext GetForgotPasswordContext(IProject project, Portal portal, IUser user)
    {
      string loginUrl = GetLoginUrl(project, portal);
      string resetPasswordUrl = GetResetPasswordUrl(project, portal, user);

      return EmailTemplateContextFactory.ForgotPassword(project, portal, loginUrl, resetPasswordUrl, user);
    }

    private static EmailTemplateContext GetForgotUsernameContext(IProject project, Portal portal, string emailAddress)
    {
      string loginUrl = GetLoginUrl(project, portal);
      // Only portal users are searched within the portal's project; otherwise the search is
      // unscoped.
      int? portalProjectId = null;
      if (portal != null)
        portalProjectId = portal.ProjectId;

      List<IUser> users = UsersDAO.GetUsersByEmailAddress(portalProjectId, emailAddress);
      // A null or empty result both give null, telling the caller to send nothing.
      if (!(users?.Count > 0))
        return null;

      return EmailTemplateContextFactory.ForgotUsername(project, portal, loginUrl, users);
    }

    private static EmailTemplateContext GetNewConversationOrMessageContext(IUser user, IProject project, int conversationId)
    {
      // Subjects and staff get different conversation URLs, chosen by the user type.
      string url = ResourceContext.UrlProvider.GetConversationUrl(user.UserId, project?.Code,
          user.UserType == UserType.Subject, conversationId);

      return EmailTemplateContextFactory.NewConversationOrMessage(url, user);
    }

    private static EmailTemplateContext GetTangoBalanceAlertContext(IProject project)
    {
      return EmailTemplateContextFactory.TangoBalanceAlertContext(project);
    }

    private static EmailTemplateContext GetUnlockAccountContext(IProject project, Portal portal, IUser user)
    {
      string loginUrl = GetLoginUrl(project, portal);
      string url;
      // As for verification, the provider URL already carries a query start, while portal page
      // paths need "?" added.
      if (portal == null)
      {
        url = ResourceContext.UrlProvider.GetUnlockAccountUrl(user.UserId, project?.Code);

        // the ?P= is the url parameter that a destination website consumes {token} is replaced with the link validation token
        url += "P={token}";
      }
      else
      {
        PortalPage portalPage = ServiceLocator<IPortalPageServices>.Instance.Get(portal.PortalId, PortalPageType.UnlockAccount, false);
        // Unlike verification, a missing UnlockAccount page is not checked here and fails on Path.
        string path = portalPage.Path;
        url = PortalPageFunctionExecuter.CreateUrl(HostingEnvironment.ApplicationVirtualPath, portal, path, portal.PreferredUrlType);

        // the ?P= is the url parameter that a destination website consumes {token} is replaced with the link validation token
        url += "?P={token}";
      }

      return EmailTemplateContextFactory.UnlockAccount(project, portal, loginUrl, url, user);
    }

    private static string GetLoginUrl(IProject project, Portal portal)
    {
      if (portal != null)
      {
        string virtualPath = PortalPageFunctionExecuter.CreateUrl(HostingEnvironment.ApplicationVirtualPath, portal, "", portal.PreferredUrlType);
        string loginPagePath = ServiceLocator<IPortalPageServices>.Instance.GetPath(portal.PortalId, PortalPageType.Login);
        return UrlUtils.Combine(virtualPath, loginPagePath);
      }

      string projectCode = null;
      if (project != null)
      {
        // The project code goes into the login URL only for projects with anonymous data entry or
        // registration; other projects use the plain login page.
        if (project.AnonymousDataEntry || project.Registration)
        {
          if (!string.IsNullOrEmpty(project.Code))
            projectCode = project.Code;
        }
      }

      return ResourceContext.UrlProvider.GetLoginUrl(projectCode);
    }

    private static EmailTemplateContext GetWelcomeContext(IProject project, Portal portal, ISubject subject, IUser user)
    {
      string loginUrl = GetLoginUrl(project, portal);
      string resetPasswordUrl = ResourceContext.UrlProvider.GetResetPasswordUrl();

      return EmailTemplateContextFactory.WelcomeContext(loginUrl, resetPasswordUrl, project, portal, subject, user);
    }

    private static void SavePendingEmailAndStartScheduleEmailJob(Email email, SqlContext sqlContext = null)
    {
      // The email is only queued here; the Emailer job delivers it later.
      EmailDAO.AddPendingEmail(email, sqlContext);

      CymeVikScheduler schedulerInstance = CymeVikScheduler.Instance;
      // Without a running scheduler the email stays pending until the job runs on its own.
      if (schedulerInstance != null)
      {
        //Tell the Email Sender Schedule that it needs to send the email in the near future.
        schedulerInstance.StartJobIfNotExecuting(JobType.Emailer);
      }
    }

    private static Email SendEmail(EmailTemplateContext context, int? projectId, Portal portal, EmailTemplateType templateType,
        EmailPriority priority, SqlContext sqlContext = null)
    {
      // Every sender depends on this check, so callers that can lack an address test for it first
      // and return null.
      if (string.IsNullOrEmpty(context.EmailAddress))
        throw new Exception("Email address cannot be null.");

      using (SqlContext c = new SqlContext(sqlContext))
      {
        EmailTemplate template;

        // Templates come either from the project or from the portal, never both, with the other
        // key passed as null.
        if (portal == null)
        {
          template = ServiceLocator<IEmailTemplateServices>.Instance.GetByType(projectId, null, templateType, c);
        }
        else
        {
          template = ServiceLocator<IEmailTemplateServices>.Instance.GetByType(null, portal.PortalId, templateType, c);
        }

        if (template == null)
        {
          if (portal == null)
          {
            throw new Exception($"Could not find a template of type ({templateType}).");
          }
          else
          {
            throw new Exception($"Could not find a template of type ({templateType}) for Portal ({portal.Name})");
          }
        }

        Email email = template.GetEmail(context, priority);
        // The pending email is saved on the same context as the template lookup, so it joins the
        // caller's transaction when one is given.
        SavePendingEmailAndStartScheduleEmailJob(email, c);
        return email;
      }
    }

    private static string GetResetPasswordUrl(IProject project, Portal portal, IUser user)
    {
      if (portal != null)
      {
        PortalPage portalPage = ServiceLocator<IPortalPageServices>.Instance.Get(portal.PortalId, PortalPageType.ResetPassword, false);
        string url = PortalPageFunctionExecuter.CreateUrl(HostingEnvironment.ApplicationVirtualPath, portal, portalPage.Path,
            portal.PreferredUrlType);

        // the "P=" is the url parameter that a destination website consumes {token} is replaced with the link validation token
        url += "?P={token}";

        return url;
      }

      // With a project code the link is ui/a/{code}/reset-password/{userId}?P={token}; without one
      // the "a/{code}" segments are dropped.
      if (!string.IsNullOrEmpty(project?.Code))
      {
        return UrlUtils.Combine(ApplicationContext.CymeVikDbSettings.ExternalServerUrl, HostingEnvironment.ApplicationVirtualPath,
            "ui", "a", project.Code, "reset-password", user.UserId + "?") + "P={token}";
      }
      return UrlUtils.Combine(ApplicationContext.CymeVikDbSettings.ExternalServerUrl, HostingEnvironment.ApplicationVirtualPath,
          "ui", "reset-password", user.UserId + "?") + "P={token}";
    }

    #endregion
  }
}
