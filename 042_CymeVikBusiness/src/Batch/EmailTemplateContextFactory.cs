/*
 * Builds the EmailTemplateContext for each kind of outgoing email: each method seeds the context
 * with that email type's allowed tag set from EmailTemplateValidator and then copies in the values
 * the template can insert. The methods that take a Portal set PortalName only when the portal is
 * not null, except WelcomeContext, which falls back to the project name.
 */
using System.Collections.Generic;
using CymeVik.Business.Portals;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Core.Value;

namespace CymeVik.Business.Batch
{
    public class EmailTemplateContextFactory
    {
        public static EmailTemplateContext AccountVerification(Portal portal, string loginUrl,
            string verifyAccountUrl, IUser user)
        {
            var emailTemplateContext = new EmailTemplateContext(EmailTemplateValidator.EmailAddressVerificationAllowedTags);
            emailTemplateContext.EmailAddressVerificationUrl = verifyAccountUrl;
            emailTemplateContext.LoginUrl = loginUrl;
            emailTemplateContext.User = user;

            if (portal != null)
            {
                // With a portal, the ResetPasswordUrl tag is also allowed for this context;
                // without one the verification tag set is used as it is.
                emailTemplateContext.AllowedTags.Add(EmailTemplateTag.ResetPasswordUrl);
                emailTemplateContext.PortalName = portal.Name;
            }

            return emailTemplateContext;
        }

        public static EmailTemplateContext EncounterDue(string loginUrl, string portalName,
            NotificationRequest request)
        {
            // Every value except the login URL and portal name comes from the notification
            // request.
            var emailTemplateContext = new EmailTemplateContext(EmailTemplateValidator.EncounterDueAllowedTags);
            emailTemplateContext.ExpectedDueDate = request.ExpectedDueDate;
            emailTemplateContext.IntervalId = request.IntervalId;
            emailTemplateContext.IntervalName = request.IntervalName;
            emailTemplateContext.LoginUrl = loginUrl;
            emailTemplateContext.PortalName = portalName;
            emailTemplateContext.ProjectId = request.ProjectId;
            emailTemplateContext.ProjectName = request.ProjectName;
            emailTemplateContext.ReferenceId = request.ReferenceId;
            emailTemplateContext.SubjectId = request.SubjectId;
            // The request itself serves as the user, so the object passed in must also implement
            // IUser or this cast throws InvalidCastException.
            emailTemplateContext.User = (IUser)request;

            return emailTemplateContext;
        }

        public static EmailTemplateContext ForgotPassword(Portal portal, string loginUrl,
            string resetPasswordUrl, IUser user)
        {
            var emailTemplateContext = new EmailTemplateContext(EmailTemplateValidator.ForgotPasswordAllowedTags);
            emailTemplateContext.LoginUrl = loginUrl;
            emailTemplateContext.ResetPasswordUrl = resetPasswordUrl;
            emailTemplateContext.User = user;

            if (portal != null)
            {
                emailTemplateContext.PortalName = portal.Name;
            }

            return emailTemplateContext;
        }

        public static EmailTemplateContext ForgotUsername(Portal portal, string loginUrl,
            IList<IUser> users)
        {
            // Carries a list of users instead of a single User, so one email can cover several
            // accounts.
            var emailTemplateContext = new EmailTemplateContext(EmailTemplateValidator.ForgotUsernameAllowedTags);
            emailTemplateContext.LoginUrl = loginUrl;
            emailTemplateContext.UserList = users;

            if (portal != null)
            {
                emailTemplateContext.PortalName = portal.Name;
            }

            return emailTemplateContext;
        }

        public static EmailTemplateContext SchedulerNotRunning(string loginUrl,
            IUser user)
        {
            var emailTemplateContext = new EmailTemplateContext(EmailTemplateValidator.SchedulerNotRunningAllowedTags);
            emailTemplateContext.User = user;

            return emailTemplateContext;
        }

        public static EmailTemplateContext UnlockAccount(Portal portal, string loginUrl,
            string unlockAccountUrl, IUser user)
        {
            // Same shape as ForgotPassword, with an unlock URL in place of the reset URL and its
            // own allowed tag set.
            var emailTemplateContext = new EmailTemplateContext(EmailTemplateValidator.UnlockAccountAllowedTags);
            emailTemplateContext.LoginUrl = loginUrl;
            emailTemplateContext.UnlockAccountUrl = unlockAccountUrl;
            emailTemplateContext.User = user;

            if (portal != null)
            {
                emailTemplateContext.PortalName = portal.Name;
            }

            return emailTemplateContext;
        }

        public static EmailTemplateContext WelcomeContext(string loginUrl, string resetPasswordUrl,
            IProjectValue projectValue, Portal portal, ISubject subject, IUser user)
        {
            var emailTemplateContext = new EmailTemplateContext(EmailTemplateValidator.WelcomeAllowedTags);
            // Copies the subject's names onto the user object passed in, so the caller's user is
            // changed as well as the context.
            user.FirstName = subject.FirstName;
            user.LastName = subject.LastName;
            emailTemplateContext.User = user;
            emailTemplateContext.LoginUrl = loginUrl;
            emailTemplateContext.ProjectId = projectValue.ProjectId;
            emailTemplateContext.ProjectName = projectValue.ProjectName;
            // A non-empty NameForSubjectDataEntry replaces ProjectName: ProjectName "Study A" with
            // NameForSubjectDataEntry "Daily Diary" gives "Daily Diary", while a null or empty
            // value keeps "Study A".
            if (!string.IsNullOrEmpty(projectValue.NameForSubjectDataEntry))
            {
                emailTemplateContext.ProjectName = projectValue.NameForSubjectDataEntry;
            }
            if (portal != null)
            {
                emailTemplateContext.PortalName = portal.Name;
            }
            else
            {
                // Without a portal, PortalName takes the project name chosen above, so in that
                // example it also becomes "Daily Diary".
                emailTemplateContext.PortalName = emailTemplateContext.ProjectName;
            }
            emailTemplateContext.ReferenceId = subject.ReferenceId;
            emailTemplateContext.ResetPasswordUrl = resetPasswordUrl;
            emailTemplateContext.SubjectId = subject.SubjectId;

            return emailTemplateContext;
        }
    }
}
