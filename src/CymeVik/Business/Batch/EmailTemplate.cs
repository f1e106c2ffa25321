/*
 * Holds one email template (sender, subject, body, name, owner ids and type) with change tracking,
 * and renders it into an Email for a given context. Each change-tracked setter sets IsModified
 * only when the value really differs. The full constructor writes the backing fields directly, so
 * an instance built with it starts unmodified, and Reset clears the flag. GetEmail runs each text
 * through ProcessTemplate, which finds %Tag% or %Tag:params% markers and asks
 * EmailTemplateContext.GetTagValue for each replacement. The static factories build the built-in
 * project and portal templates through the setters, so their text is trimmed and they come out
 * marked modified.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Batch
{
    public class EmailTemplate
    {
        public bool IsModified { get; set; }

        /// <summary>
        /// True only when something changed and EntityIdManager reports the current id as not
        /// belonging to a persisted entity. An unmodified template is never an insert, whatever its
        /// id.
        /// </summary>
        public bool IsInsert => IsModified && !EntityIdManager.IsIdForPersistedEntity(_emailTemplateId);

        private int _emailTemplateId;

        public int EmailTemplateId
        {
            get { return _emailTemplateId; }
            // The change-tracked setters compare before writing, so assigning the current value
            // again leaves IsModified as it was.
            set { if (_emailTemplateId != value) { IsModified = true; _emailTemplateId = value; } }
        }

        private int? _projectId;
        private int? _portalId;

        public int? ProjectId
        {
            get { return _projectId; }
            set { if (_projectId != value) { IsModified = true; _projectId = value; } }
        }

        public int? PortalId
        {
            get { return _portalId; }
            set { if (_portalId != value) { IsModified = true; _portalId = value; } }
        }

        private int _emailTemplateTypeId;

        public EmailTemplateType EmailTemplateType
        {
            // Shares the _emailTemplateTypeId backing field with EmailTemplateTypeId, casting
            // between the enum and its integer value.
            get { return (EmailTemplateType)_emailTemplateTypeId; }
            set { _emailTemplateTypeId = (int)value; }
        }

        internal int EmailTemplateTypeId
        {
            get { return _emailTemplateTypeId; }
            set { if (_emailTemplateTypeId != value) { IsModified = true; _emailTemplateTypeId = value; } }
        }

        private string _from;

        public string From
        {
            get { return _from; }
            // Null and empty both become null, and anything else is trimmed before the comparison.
            // Setting "  Ann " stores "Ann", and a later "Ann" is then no change. A
            // whitespace-only value trims to an empty string rather than null, because the empty
            // test runs before the trim.
            set { value = string.IsNullOrEmpty(value) ? null : value.Trim(); if (_from != value) { IsModified = true; _from = value; } }
        }

        private string _subject;

        public string Subject
        {
            get { return _subject; }
            set { value = string.IsNullOrEmpty(value) ? null : value.Trim(); if (_subject != value) { IsModified = true; _subject = value; } }
        }

        private string _body;

        public string Body
        {
            get { return _body; }
            set { value = string.IsNullOrEmpty(value) ? null : value.Trim(); if (_body != value) { IsModified = true; _body = value; } }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { value = string.IsNullOrEmpty(value) ? null : value.Trim(); if (_name != value) { IsModified = true; _name = value; } }
        }

        public int LastUpdateUserId { get; set; }

        public DateTime? LastUpdateDate { get; set; }

        public EmailTemplate()
        {
        }

        /// <summary>
        /// Fills the backing fields without going through the setters, so IsModified stays false
        /// and the strings are kept exactly as given, untrimmed.
        /// </summary>
        public EmailTemplate(int emailTemplateId, string name, int? projectId, int? portalId, int emailTemplateTypeId, string from, string subject, string body, int lastUpdateUserId, DateTime lastUpdateDate)
        {
            _emailTemplateId = emailTemplateId;
            _name = name;
            _projectId = projectId;
            _portalId = portalId;
            _emailTemplateTypeId = emailTemplateTypeId;
            _from = from;
            _subject = subject;
            _body = body;
            LastUpdateUserId = lastUpdateUserId;
            LastUpdateDate = lastUpdateDate;
        }

        /// <summary>
        /// Renders this template for one recipient context into an Email that carries the context's
        /// user list, ids and the given priority. The To line includes a display name only when
        /// both FirstName and LastName are allowed tags; otherwise it is just the address. From,
        /// Subject and Body must not be null, because Regex.Replace throws ArgumentNullException on
        /// a null input.
        /// </summary>
        public Email GetEmail(EmailTemplateContext context, EmailPriority priority)
        {
            string to;
            
            if (context.AllowedTags.Contains(EmailTemplateTag.FirstName) && context.AllowedTags.Contains(EmailTemplateTag.LastName))
            {
                to = ProcessTemplate("%FirstName% %LastName% <%EmailAddress%>", context);
                to = MakeEmailAddressSafe(to);
            }
            else
            {
                to = ProcessTemplate("%EmailAddress%", context);
            }

            // Replace parentheses with angle brackets
            var from = ProcessTemplate(From, context);
            from = from.Replace("(", "<").Replace(")", ">");

            var subject = ProcessTemplate(Subject, context);
            var body = ProcessTemplate(Body, context);

            var email = new Email(context.UserList)
                            {
                                ProjectId = context.ProjectId,
                                SubjectId = context.SubjectId,
                                IntervalId = context.IntervalId,
                                EmailTemplateId = EmailTemplateId,
                                Priority = priority,
                                From = from,
                                Subject = subject,
                                To = to,
                                Body = body,
                            };

            return email;
        }

        internal static string MakeEmailAddressSafe(string address)
        {
            // Parse the email address into name and email
            var match = Regex.Match(address, @"^(?<name>.+?)(?<email><.*?>)$");
            if (!match.Success)
                return address;
            var name = match.Groups["name"].Value;
            var email = match.Groups["email"].Value;

            // Make a safe name
            name = Regex.Replace(name, @"[\W]", " ");

            // Recreate the address and email
            var safeAddress = name + email;
            return safeAddress;
        }

        /// <summary>
        /// Clears the change flag without touching any value.
        /// </summary>
        internal void Reset()
        {
            IsModified = false;
        }

        #region Templating Code

        /// <summary>
        /// Lazy match between two percent signs, so markers pair up left to right. The tag is all
        /// the text between them, including any ':' parameters, as in
        /// %ResetPasswordUrl:ExpirationHours=2%. A lone percent sign in the text pairs with the
        /// next one.
        /// </summary>
        public const string TagRegexString = "%(?<tag>.*?)%";

        /// <summary>
        /// Replaces every marker with the context's value for it. A marker whose lookup throws
        /// comes back from GetTagValue as its original %tag% text.
        /// </summary>
        internal static string ProcessTemplate(string template, EmailTemplateContext context)
        {
            return Regex.Replace(template, TagRegexString,
                                 match => ProcessTemplateMatch(match, context));
        }

        private static string ProcessTemplateMatch(Match match, EmailTemplateContext context)
        {
            var tag = match.Groups["tag"].Value;
            return context.GetTagValue(tag);
        }

        #endregion

        #region Default Templates

        /// <summary>
        /// Built-in project-level Encounter Due template, signed with %ProjectName%. Each call
        /// returns a new instance with EmailTemplateId left at 0 and IsModified set by the
        /// initializer. The Body setter trims the leading line break of the verbatim string.
        /// </summary>
        public static EmailTemplate GetEncounterDueDefault()
        {
            return new EmailTemplate
            {
                EmailTemplateType = EmailTemplateType.EncounterDue,
                Name = "EncounterDue",
                From = "%ProjectName% <no-reply@notifications.example>",
                Subject = "Your %IntervalName% encounter is due",
                Body = @"
<p>This is a reminder that your %IntervalName% encounter is due on %ExpectedDueDate%. Please log in using the following information:</p>
<table>
	<tr>
		<td>Login URL:</td>
		<td>%LoginUrl%</td>
	</tr>
	<tr>
		<td>Username:</td>
		<td>%UserName%</td>
	</tr>
</table>
<p>
Sincerely,<br/>
The %ProjectName% Team
</p>",
            };
        }

        /// <summary>
        /// Built-in project-level Welcome template, built and trimmed the same way as
        /// GetEncounterDueDefault.
        /// </summary>
        public static EmailTemplate GetWelcomeDefault()
        {
            return new EmailTemplate
            {
                EmailTemplateType = EmailTemplateType.Welcome,
                Name = "Welcome",
                From = "%ProjectName% <no-reply@notifications.example>",
                Subject = "Welcome To %ProjectName%",
                Body = @"
<p>Welcome! Thank you for your participation. Your %ProjectName% account has been set up. Please keep the following information for your records:</p>
<table>
	<tr>
		<td>Login URL:</td>
		<td>%LoginUrl%</td>
	</tr>
	<tr>
		<td>Username:</td>
		<td>%UserName%</td>
	</tr>
</table>
<p>
Sincerely,<br/>
The %ProjectName% Team
</p>",
            };
        }

        /// <summary>
        /// Returns a new list of six built-in portal templates on each call. They are signed with
        /// %PortalName% instead of %ProjectName%.
        /// </summary>
        public static IList<EmailTemplate> GetRequiredPortalEmailTemplates()
        {
            var defaultPortalRequiredEmailTemplates = new List<EmailTemplate>
                {
                    new EmailTemplate
                        {
                            // In the Forgot Password entry, the ExpirationHours=2 parameter sets
                            // the reset token's expiry through
                            // EmailTemplateContext.GetExpirationDate. The sentence saying the link
                            // is valid for 2 hours is plain text, so changing one does not change
                            // the other.
                            EmailTemplateType = EmailTemplateType.EncounterDue,
                            Name = "Encounter Due",
                            From = "%PortalName% <no-reply@notifications.example>",
                            Subject = "Encounter Due Notification for %IntervalName%",
                            Body = @"
<p>This is a reminder that your %IntervalName% encounter is due on %ExpectedDueDate%. Please log in using the following information:</p>
<table>
    <tr>
        <td>Login URL:</td>
        <td>%LoginUrl%</td>
    </tr>
    <tr>
        <td>Username:</td>
        <td>%UserName%</td>
    </tr>
</table>
<p>
    Sincerely,<br/>
    The %PortalName% Team
</p>",
                        },
                    new EmailTemplate
                        {
                            EmailTemplateType = EmailTemplateType.ForgotPassword,
                            Name = "Forgot Password",
                            From = "%PortalName% <no-reply@notifications.example>",
                            Subject = "Password Reset for %PortalName%",
                            Body = @"
<p>We received a request to reset the password for your %PortalName% account (%UserName%). To reset your password, please click the following link (or copy and paste it into your browser):</p>
<p>%ResetPasswordUrl:ExpirationHours=2%</p>
<p>This link is only valid for 2 hours. If the link has expired, you can request to reset your password again from %LoginUrl%.</p>
<p>Your password has not been changed yet and will not be changed until you use the link above and change your password.</p>
<p>
    Sincerely,<br/>
    The %PortalName% Team
</p>",
                        },
                    new EmailTemplate
                        {
                            EmailTemplateType = EmailTemplateType.ForgotUsername,
                            Name = "Forgot Username",
                            From = "%PortalName% <no-reply@notifications.example>",
                            Subject = "Username Request for %PortalName%",
                            Body = @"
<p>We received a request to send you your %PortalName% username. If you have multiple accounts attached to this email address, they will be listed below separated by commas.</p>
<table>
    <tr>
        <td>Login URL:</td>
        <td>%LoginUrl%</td>
    </tr>
    <tr>
        <td>Username:</td>
        <td>%UserName%</td>
    </tr>
</table>

<p>
    Sincerely,<br/>
    The %PortalName% Team
</p>",
                        },
                    new EmailTemplate
                        {
                            EmailTemplateType = EmailTemplateType.UnlockAccount,
                            Name = "Unlock Account",
                            From = "%PortalName% <no-reply@notifications.example>",
                            Subject = "Locked %PortalName% Account",
                            Body = @"
<p>Your %PortalName% account (%UserName%) has been locked due to too many failed login attempts. To unlock your account, please click the following link (or copy and paste it into your browser):</p>
<p>%UnlockAccountUrl%</p>
<p>You can request this email again from %LoginUrl%. You will need to attempt to login for the Unlock Account link to appear.</p>
<p>
    Sincerely,<br/>
    The %PortalName% Team
</p>",
                        },
                    new EmailTemplate
                        {
                            EmailTemplateType = EmailTemplateType.VerifyEmail,
                            Name = "Verify Email",
                            From = "%PortalName% <no-reply@notifications.example>",
                            Subject = "Email Address Verification for %PortalName%",
                            Body = @"
<p>Welcome!  Your %PortalName% account has been set up. To begin using your account, you must first verify your email address by clicking the following link (or copying and pasting it into your browser). After verifying your email address, you will be prompted to create a password.</p>
<p>%EmailAddressVerificationUrl%</p>
<p>
    Sincerely,<br/>
    The %PortalName% Team
</p>",
                        },
                    new EmailTemplate
                        {
                            EmailTemplateType = EmailTemplateType.Welcome,
                            Name = "Welcome",
                            From = "%PortalName% <no-reply@notifications.example>",
                            Subject = "Welcome To %PortalName%",
                            Body = @"
<p>Welcome! Thank you for your participation. Your %PortalName% account has been set up. Please keep the following information for your records:</p>
<table>
    <tr>
        <td>Login URL:</td>
        <td>%LoginUrl%</td>
    </tr>
    <tr>
        <td>Username:</td>
        <td>%UserName%</td>
    </tr>
</table>
<p>
    Sincerely,<br/>
    The %PortalName% Team
</p>",
                        }
                };
            return defaultPortalRequiredEmailTemplates;
        }

        #endregion Default Templates

        /// <summary>
        /// Returns the single shared ClassMetadata instance; every template sees the same object.
        /// </summary>
        public ClassMetadata Metadata
        { 
            get 
            {
                return ClassMetadata.Instance; 
            } 
        }

        /// <summary>
        /// Per-property metadata entries, held by a private singleton created once. The entry that
        /// corresponds to From is named SentFrom.
        /// </summary>
        public class ClassMetadata
        {
            private ClassMetadata() { }

            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            public PropertyMetadata Body = new PropertyMetadata("Body", true, 0, typeof(string), false);
            public PropertyMetadata EmailTemplateId = new PropertyMetadata("EmailTemplateId", true, null, typeof(int), false);
            public PropertyMetadata EmailTemplateTypeId = new PropertyMetadata("EmailTemplateTypeId", true, null, typeof(int), false);
            public PropertyMetadata Name = new PropertyMetadata("Name", true, 80, typeof(string), false);
            public PropertyMetadata PortalId = new PropertyMetadata("PortalId", false, null, typeof(int), false);
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", false, null, typeof(int), false);
            public PropertyMetadata SentFrom = new PropertyMetadata("SentFrom", true, 500, typeof(string), false);
            public PropertyMetadata Subject = new PropertyMetadata("Subject", true, 1000, typeof(string), false);

            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
    }
}
