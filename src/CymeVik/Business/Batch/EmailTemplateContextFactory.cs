/*
 * Builds the EmailTemplateContext for each kind of system email. Each factory pairs the tag set
 * that EmailTemplateValidator allows for that kind with the values those tags draw from. Most
 * factories only copy their arguments. Several also choose the project name to show, preferring
 * NameForSubjectDataEntry over ProjectName, and give null when the project or portal is null.
 * WelcomeContext and TangoBalanceAlertContext derive the recipient rather than taking it as given.
 */
using System.Collections.Generic;
using CymeVik.Business.Portals;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Rewards;
using CymeVik.Business.Services.Utils;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;

namespace CymeVik.Business.Batch
{
    public class EmailTemplateContextFactory
    {
        public static EmailTemplateContext AccountVerification(IProject project, Portal portal, string loginUrl,
                                                               string verifyAccountUrl, IUser user)
        {
            // Here only a null NameForSubjectDataEntry falls back; an empty one is kept, unlike
            // the IsNullOrEmpty checks in the other factories. For example, "" with ProjectName
            // "Study" gives "" here but "Study" in ForgotPassword.
            return new EmailTemplateContext(EmailTemplateValidator.EmailAddressVerificationAllowedTags)
                       {
                           ProjectName = project == null ? null : project.NameForSubjectDataEntry ?? project.ProjectName,
                           PortalName = portal == null ? null : portal.Name,
                           EmailAddressVerificationUrl = verifyAccountUrl,
                           LoginUrl = loginUrl,
                           User = user,
                       };
        }

        public static EmailTemplateContext DeviceAuthentication(IUser user, string code)
        {
            // Carries only the code and the recipient; no project or portal values are set.
            return new EmailTemplateContext(EmailTemplateValidator.DeviceAuthenticationAllowedTags)
            {
                DeviceAuthenticationCode = code,
                User = user
            };
        }

        /// <summary>
        /// NotificationRequest implements IUser, so one object supplies both the encounter fields
        /// and the recipient.
        /// </summary>
        public static EmailTemplateContext EncounterDue(string loginUrl, string portalName, NotificationRequest notification)
        {
            return new EmailTemplateContext(EmailTemplateValidator.EncounterDueAllowedTags)
            {
                ExpectedDueDate = notification.ExpectedDueDate,
                IntervalId = notification.IntervalId,
                IntervalName = notification.IntervalName,
                LoginUrl = loginUrl,
                PortalName =portalName,
                ProjectId = notification.ProjectId,
                ProjectName = notification.ProjectName,
                ReferenceId = notification.ReferenceId,
                SubjectId = notification.SubjectId,
                User = notification
            };
        }

        public static EmailTemplateContext ForgotPassword(IProject project, Portal portal, string loginUrl,
                                                          string resetPasswordUrl, IUser user)
        {
            return new EmailTemplateContext(EmailTemplateValidator.ForgotPasswordAllowedTags)
                       {
                           LoginUrl = loginUrl,
                           ResetPasswordUrl = resetPasswordUrl,
                           User = user,
                           PortalName = portal == null ? null : portal.Name,
                           ProjectName =
                               project == null
                               ? null
                               : string.IsNullOrEmpty(project.NameForSubjectDataEntry)
                                     ? project.ProjectName
                                     : project.NameForSubjectDataEntry
                       };
        }

        public static EmailTemplateContext ForgotUsername(IProject project, Portal portal, string loginUrl,
                                                          IList<IUser> users)
        {
            // All matching users go into UserList; no single User is set.
            return new EmailTemplateContext(EmailTemplateValidator.ForgotUsernameAllowedTags)
                       {
                           LoginUrl = loginUrl,
                           UserList = users,
                           PortalName = portal == null ? null : portal.Name,
                           ProjectName =
                               project == null
                               ? null
                               : string.IsNullOrEmpty(project.NameForSubjectDataEntry)
                                     ? project.ProjectName
                                     : project.NameForSubjectDataEntry
                       };
        }

        /// <summary>
        /// The login URL is stored as EntityUrl, not LoginUrl, so it is reached through the entity
        /// tag set.
        /// </summary>
        public static EmailTemplateContext NewConversationOrMessage(string loginUrl, IUser user)
        {
            return new EmailTemplateContext(EmailTemplateValidator.NewConversationOrMessageAllowedTags)
            {
                EntityUrl = loginUrl,
                User = user
            };
        }

        public static EmailTemplateContext SchedulerNotRunning(string loginUrl, IUser user)
        {
            return new EmailTemplateContext(EmailTemplateValidator.SchedulerNotRunningAllowedTags)
            {
                LoginUrl = loginUrl,
                User = user
            };
        }

        /// <summary>
        /// The project must not be null, since its name and alert address are read directly. The
        /// recipient is a system user created from the project's alert address, and the account id
        /// comes from RewardUtils.
        /// </summary>
        public static EmailTemplateContext TangoBalanceAlertContext(IProject project)
        {
            var tempContext = new EmailTemplateContext(EmailTemplateValidator.TangoBalanceAlertAllowedTags);

            tempContext.ProjectName = project.ProjectName;
            tempContext.TangoAccountId = RewardUtils.GetAccountId(project);
            tempContext.User = EmailServicesUtils.CreateSystemUser(project.TangoAlertEmailAddress);
            return tempContext;
        }

        public static EmailTemplateContext UnlockAccount(IProject project, Portal portal, string loginUrl,
                                                         string unlockAccountUrl, IUser user)
        {
            return new EmailTemplateContext(EmailTemplateValidator.UnlockAccountAllowedTags)
                       {
                           LoginUrl = loginUrl,
                           UnlockAccountUrl = unlockAccountUrl,
                           User = user,
                           PortalName = portal == null ? null : portal.Name,
                           ProjectName =
                               project == null
                               ? null
                               : string.IsNullOrEmpty(project.NameForSubjectDataEntry)
                                     ? project.ProjectName
                                     : project.NameForSubjectDataEntry
                       };
        }

        /// <summary>
        /// The subject and user must not be null; project and portal may be.
        /// </summary>
        public static EmailTemplateContext WelcomeContext(string loginUrl, string resetPasswordUrl, IProject project,
                                                          Portal portal, ISubject subject, IUser user)
        {
            var context = new EmailTemplateContext(EmailTemplateValidator.WelcomeAllowedTags);
            // Copies the subject's names onto the passed user, so the caller's user object
            // changes, not just the context.
            user.FirstName = subject.FirstName;
            user.LastName = subject.LastName;
            context.User = user;
            context.LoginUrl = loginUrl;
            // ProjectId is null when there is no project.
            context.ProjectId = project == null ? null : (int?) project.ProjectId;
            // An empty or null NameForSubjectDataEntry falls back to ProjectName, and a null
            // project gives null.
            context.ProjectName = string.IsNullOrEmpty(project == null ? null : project.NameForSubjectDataEntry)
                                      ? project == null ? null : project.ProjectName
                                      : project.NameForSubjectDataEntry;
            // Without a portal, the portal name falls back to the project name chosen above, which
            // may itself be null.
            context.PortalName = portal == null ? context.ProjectName : portal.Name;
            context.ReferenceId = subject.ReferenceId;
            context.ResetPasswordUrl = resetPasswordUrl;
            context.SubjectId = subject.SubjectId;
            return context;
        }
    }
}
