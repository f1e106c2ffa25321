/*
 * Checks the %tag% placeholders in an email template's Body, From and Subject against an
 * allow-list chosen by the template's type, and returns every problem as a list of errors.
 * Validate(EmailTemplate) first checks each field for presence and passes each non-empty one to
 * the string overload. That overload picks a set through GetAllowedTags and hands it to
 * ValidateTags, which scans with a regex and appends unknown or disallowed names to one list
 * shared across the fields. The allow-lists are static sets filled once by the static constructor
 * and read by every call. Tag errors are created only after all three fields are scanned, so they
 * always follow any required-field errors.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Business.Batch
{
    public static class EmailTemplateValidator
    {
        /// <summary>
        /// Collects every problem instead of stopping at the first. A missing Body, From or Subject
        /// becomes a required-field error and is not scanned for tags; each bad tag name is
        /// reported once across all three fields.
        /// </summary>
        public static IList<CymeVikError> Validate(EmailTemplate template)
        {
            // The returned list is never null; a template with all three fields present and only
            // allowed tags yields an empty list.
            IList<CymeVikError> errors = new List<CymeVikError>();
            // This holds the tag text as written, not the parsed enum value, and it becomes the
            // text of each HasInvalidTag error.
            IList<string> invalidTagsFound = new List<string>();

            // Only null or empty counts as missing, so a field of spaces is scanned and simply
            // finds no tags; a null template throws NullReferenceException on this first access.
            if (string.IsNullOrEmpty(template.Body))
                errors.Add(ErrorDefinition.Entity.Required.ToError(new ErrorDetailEntity(EntityType.EmailTemplate, template.EmailTemplateType.ToString()), "Body"));

            else
                Validate(template.Body, template.EmailTemplateType, invalidTagsFound);


            // The sender field is checked against the same allow-list as the body, so any tag
            // accepted in the body is also accepted here.
            if (string.IsNullOrEmpty(template.From))
                errors.Add(ErrorDefinition.Entity.Required.ToError(new ErrorDetailEntity(EntityType.EmailTemplate, template.EmailTemplateType.ToString()), "From"));

            else
                Validate(template.From, template.EmailTemplateType, invalidTagsFound);


            // The order of these three checks fixes the order of required-field errors: Body, then
            // From, then Subject.
            if (string.IsNullOrEmpty(template.Subject))
                errors.Add(ErrorDefinition.Entity.Required.ToError(new ErrorDetailEntity(EntityType.EmailTemplate, template.EmailTemplateType.ToString()), "Subject"));

            else
                Validate(template.Subject, template.EmailTemplateType, invalidTagsFound);


            // Errors follow first appearance across Body, From, then Subject. For example, Body
            // "%Foo% %Foo%" and Subject "%Bar%" give two errors, Foo then Bar.
            foreach (string invalidTag in invalidTagsFound)
                errors.Add(ErrorDefinition.EmailTemplate.HasInvalidTag.ToError(invalidTag, template.EmailTemplateType.ToString()));


            return errors;
        }

        /// <summary>
        /// Membership is tested on EmailTemplateTag values, so once a name parses, its written case
        /// no longer matters.
        /// </summary>
        public static HashSet<EmailTemplateTag>    DeviceAuthenticationAllowedTags;
        public static HashSet<EmailTemplateTag>     EmailAddressVerificationAllowedTags;
        public static HashSet<EmailTemplateTag>            EncounterDueAllowedTags;
        public static HashSet<EmailTemplateTag>            ForgotPasswordAllowedTags;
        public static HashSet<EmailTemplateTag>            ForgotUsernameAllowedTags;
        public static HashSet<EmailTemplateTag> NewConversationOrMessageAllowedTags;
        public static HashSet<EmailTemplateTag>  SchedulerNotRunningAllowedTags;
        public static HashSet<EmailTemplateTag>       TangoBalanceAlertAllowedTags;
        public static HashSet<EmailTemplateTag>            UnlockAccountAllowedTags;
        public static HashSet<EmailTemplateTag>                   WelcomeAllowedTags;

        /// <summary>
        /// Allow-lists are built once per process. The fields are public and mutable, so any change
        /// to a set affects every later validation.
        /// </summary>
        static EmailTemplateValidator()
        {
            DeviceAuthenticationAllowedTags       = new HashSet<EmailTemplateTag>();
            EmailAddressVerificationAllowedTags   = new HashSet<EmailTemplateTag>();
            EncounterDueAllowedTags               = new HashSet<EmailTemplateTag>();
            ForgotPasswordAllowedTags             = new HashSet<EmailTemplateTag>();
            ForgotUsernameAllowedTags             = new HashSet<EmailTemplateTag>();
            NewConversationOrMessageAllowedTags   = new HashSet<EmailTemplateTag>();
            SchedulerNotRunningAllowedTags        = new HashSet<EmailTemplateTag>();
            TangoBalanceAlertAllowedTags          = new HashSet<EmailTemplateTag>();
            UnlockAccountAllowedTags              = new HashSet<EmailTemplateTag>();
            WelcomeAllowedTags                    = new HashSet<EmailTemplateTag>();


            DeviceAuthenticationAllowedTags.Add(EmailTemplateTag.EmailAddress);
            DeviceAuthenticationAllowedTags.Add(EmailTemplateTag.DeviceAuthenticationCode);
            DeviceAuthenticationAllowedTags.Add(EmailTemplateTag.SystemAdministratorEmailAddress);


            EmailAddressVerificationAllowedTags.Add(EmailTemplateTag.EmailAddressVerificationUrl);
            EmailAddressVerificationAllowedTags.Add(EmailTemplateTag.EmailAddress);
            EmailAddressVerificationAllowedTags.Add(EmailTemplateTag.FirstName);
            EmailAddressVerificationAllowedTags.Add(EmailTemplateTag.LastName);
            EmailAddressVerificationAllowedTags.Add(EmailTemplateTag.LoginUrl);
            EmailAddressVerificationAllowedTags.Add(EmailTemplateTag.PortalName);
            EmailAddressVerificationAllowedTags.Add(EmailTemplateTag.ProjectName);
            EmailAddressVerificationAllowedTags.Add(EmailTemplateTag.SystemAdministratorEmailAddress);
            EmailAddressVerificationAllowedTags.Add(EmailTemplateTag.Username);


            // ExpectedDueDate and IntervalName appear only in this set, so only EncounterDue
            // templates may use them.
            EncounterDueAllowedTags.Add(EmailTemplateTag.EmailAddress);
            EncounterDueAllowedTags.Add(EmailTemplateTag.ExpectedDueDate);
            EncounterDueAllowedTags.Add(EmailTemplateTag.FirstName);
            EncounterDueAllowedTags.Add(EmailTemplateTag.IntervalName);
            EncounterDueAllowedTags.Add(EmailTemplateTag.LastName);
            EncounterDueAllowedTags.Add(EmailTemplateTag.LoginUrl);
            EncounterDueAllowedTags.Add(EmailTemplateTag.PortalName);
            EncounterDueAllowedTags.Add(EmailTemplateTag.ProjectName);
            EncounterDueAllowedTags.Add(EmailTemplateTag.ReferenceId);
            EncounterDueAllowedTags.Add(EmailTemplateTag.ResetPasswordUrl);
            EncounterDueAllowedTags.Add(EmailTemplateTag.SystemAdministratorEmailAddress);
            EncounterDueAllowedTags.Add(EmailTemplateTag.Username);


            ForgotPasswordAllowedTags.Add(EmailTemplateTag.EmailAddress);
            ForgotPasswordAllowedTags.Add(EmailTemplateTag.FirstName);
            ForgotPasswordAllowedTags.Add(EmailTemplateTag.LastName);
            ForgotPasswordAllowedTags.Add(EmailTemplateTag.LoginUrl);
            ForgotPasswordAllowedTags.Add(EmailTemplateTag.PortalName);
            ForgotPasswordAllowedTags.Add(EmailTemplateTag.ProjectName);
            ForgotPasswordAllowedTags.Add(EmailTemplateTag.ResetPasswordUrl);
            ForgotPasswordAllowedTags.Add(EmailTemplateTag.SystemAdministratorEmailAddress);
            ForgotPasswordAllowedTags.Add(EmailTemplateTag.Username);


            ForgotUsernameAllowedTags.Add(EmailTemplateTag.EmailAddress);
            ForgotUsernameAllowedTags.Add(EmailTemplateTag.LoginUrl);
            ForgotUsernameAllowedTags.Add(EmailTemplateTag.PortalName);
            ForgotUsernameAllowedTags.Add(EmailTemplateTag.ProjectName);
            ForgotUsernameAllowedTags.Add(EmailTemplateTag.SystemAdministratorEmailAddress);
            ForgotUsernameAllowedTags.Add(EmailTemplateTag.Username);


            // EntityUrl appears only in this set.
            NewConversationOrMessageAllowedTags.Add(EmailTemplateTag.EmailAddress);
            NewConversationOrMessageAllowedTags.Add(EmailTemplateTag.EntityUrl);
            NewConversationOrMessageAllowedTags.Add(EmailTemplateTag.FirstName);
            NewConversationOrMessageAllowedTags.Add(EmailTemplateTag.LastName);
            NewConversationOrMessageAllowedTags.Add(EmailTemplateTag.SystemAdministratorEmailAddress);
            NewConversationOrMessageAllowedTags.Add(EmailTemplateTag.Username);


            // This template kind allows only the login URL and administrator address, with no
            // per-user tags.
            SchedulerNotRunningAllowedTags.Add(EmailTemplateTag.LoginUrl);
            SchedulerNotRunningAllowedTags.Add(EmailTemplateTag.SystemAdministratorEmailAddress);


            // TangoAccountId appears only here, so %TangoAccountId% in a template of any other
            // type is reported as an invalid tag.
            TangoBalanceAlertAllowedTags.Add(EmailTemplateTag.EmailAddress);
            TangoBalanceAlertAllowedTags.Add(EmailTemplateTag.ProjectName);
            TangoBalanceAlertAllowedTags.Add(EmailTemplateTag.SystemAdministratorEmailAddress);
            TangoBalanceAlertAllowedTags.Add(EmailTemplateTag.TangoAccountId);


            // This set is the email-verification set plus ReferenceId and ResetPasswordUrl, eleven
            // tags in all.
            WelcomeAllowedTags.Add(EmailTemplateTag.EmailAddressVerificationUrl);
            WelcomeAllowedTags.Add(EmailTemplateTag.EmailAddress);
            WelcomeAllowedTags.Add(EmailTemplateTag.FirstName);
            WelcomeAllowedTags.Add(EmailTemplateTag.LastName);
            WelcomeAllowedTags.Add(EmailTemplateTag.LoginUrl);
            WelcomeAllowedTags.Add(EmailTemplateTag.PortalName);
            WelcomeAllowedTags.Add(EmailTemplateTag.ProjectName);
            WelcomeAllowedTags.Add(EmailTemplateTag.ReferenceId);
            WelcomeAllowedTags.Add(EmailTemplateTag.ResetPasswordUrl);
            WelcomeAllowedTags.Add(EmailTemplateTag.SystemAdministratorEmailAddress);
            WelcomeAllowedTags.Add(EmailTemplateTag.Username);


            // UnlockAccountUrl appears only in this set.
            UnlockAccountAllowedTags.Add(EmailTemplateTag.EmailAddress);
            UnlockAccountAllowedTags.Add(EmailTemplateTag.FirstName);
            UnlockAccountAllowedTags.Add(EmailTemplateTag.LastName);
            UnlockAccountAllowedTags.Add(EmailTemplateTag.LoginUrl);
            UnlockAccountAllowedTags.Add(EmailTemplateTag.PortalName);
            UnlockAccountAllowedTags.Add(EmailTemplateTag.ProjectName);
            UnlockAccountAllowedTags.Add(EmailTemplateTag.UnlockAccountUrl);
            UnlockAccountAllowedTags.Add(EmailTemplateTag.SystemAdministratorEmailAddress);
            UnlockAccountAllowedTags.Add(EmailTemplateTag.Username);
        }

        /// <summary>
        /// The caller supplies invalidTagsFound and it accumulates across calls, which lets one
        /// list gather tags from several fields without duplicates.
        /// </summary>
        public static void Validate(
            /* in   */  string              data,
            /* in   */  EmailTemplateType   type,
            /* in   */  IList<string>       invalidTagsFound)
        {
            // The allow-list is looked up before any scanning, so an unsupported type throws even
            // when data holds no tags; null data makes Regex.Matches throw ArgumentNullException,
            // a case Validate(EmailTemplate) never reaches because it skips null and empty fields.
            ValidateTags(data, GetAllowedTags(type), invalidTagsFound);
        }

        /// <summary>
        /// allowedTags is only read; invalidTags is only appended to, and both belong to the
        /// caller.
        /// </summary>
        internal static void ValidateTags(
            /* in   */  string                  data,
            /* in   */  HashSet<EmailTemplateTag>   allowedTags,
            /* in   */  IList<string>           invalidTags)
        {
            // The lazy ".*?" pairs each % with the next %, so "%A% and %B%" yields A and B; an odd
            // trailing % is ignored, and text between two tags can be read as a tag when the %
            // count is off.
            foreach (Match match in Regex.Matches(data, "%(?<tag>.*?)%", RegexOptions.IgnoreCase))
            {
                // Check for a Tag-Value delimiter
                string tag = match.Groups["tag"].Value.Split(':')[0];

                // Only the text before the first colon is checked, so "%ExpectedDueDate:yyyy%" is
                // validated as ExpectedDueDate and the part after the colon is never inspected;
                // that same pre-colon text is what gets recorded when the name fails.
                try
                {
                    // Tag names are matched case-insensitively, so %firstname% and %FirstName%
                    // resolve to the same tag.
                    EmailTemplateTag   validatedTag      =  (EmailTemplateTag)Enum.Parse(typeof(EmailTemplateTag), tag, true);

                    // A name that parses but is missing from the set, such as %TangoAccountId% in
                    // a Welcome template, is recorded. The duplicate check is a case-sensitive
                    // string comparison, so %foo% and %Foo% can both be recorded.
                    if (!allowedTags.Contains(validatedTag) && !invalidTags.Contains(tag))
                        invalidTags.Add(tag);
                }

                catch (Exception)
                {
                    // Enum.Parse throws for text that names no member and for empty text, so "%%"
                    // records an empty tag name.
                    if (!invalidTags.Contains(tag))
                        invalidTags.Add(tag);
                }
            }
        }

        /// <summary>
        /// Returns the shared static set itself rather than a copy, so the set ValidateTags reads
        /// is the same object the public field holds.
        /// </summary>
        private static HashSet<EmailTemplateTag> GetAllowedTags(EmailTemplateType type)
        {
            // A template type with no case here makes validation throw instead of reporting errors.
            switch (type)
            {
                case EmailTemplateType.DeviceAuthenticationCode     : return DeviceAuthenticationAllowedTags    ;
                case EmailTemplateType.EncounterDue                 : return EncounterDueAllowedTags            ;
                case EmailTemplateType.ForgotPassword               : return ForgotPasswordAllowedTags          ;
                case EmailTemplateType.ForgotUsername               : return ForgotUsernameAllowedTags          ;
                // NewConversation and NewMessage share one set, so a change to it affects both
                // template types.
                case EmailTemplateType.NewConversation              : return NewConversationOrMessageAllowedTags;
                case EmailTemplateType.NewMessage                   : return NewConversationOrMessageAllowedTags;
                case EmailTemplateType.SchedulerNotRunning          : return SchedulerNotRunningAllowedTags     ;
                case EmailTemplateType.TangoBalanceAlert:            return TangoBalanceAlertAllowedTags          ;
                case EmailTemplateType.UnlockAccount:                return UnlockAccountAllowedTags              ;
                // The VerifyEmail type uses the set named for email address verification; the type
                // and set names differ.
                case EmailTemplateType.VerifyEmail:                  return EmailAddressVerificationAllowedTags   ;
                case EmailTemplateType.Welcome:                      return WelcomeAllowedTags                    ;
            }

            // A plain Exception is thrown, so callers cannot catch this case by a narrower
            // exception type.
            throw new Exception("Unexpected Email Template Type: " + type.ToString());
        }
    }
}
