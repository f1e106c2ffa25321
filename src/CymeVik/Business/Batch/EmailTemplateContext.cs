/*
 * Supplies the values that rendered email templates put in place of their tags. Callers set the
 * plain properties and the recipient list. The string GetTagValue splits a marker such as
 * ResetPasswordUrl:ExpirationHours=2 into tag and parameters. The enum overload then checks
 * AllowedTags, works out an optional expiry and picks the value. Name and address tags read the
 * first user in UserList, and the URL tags build an ExpiringSecurityToken for that user and put it
 * in place of {token}.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Config;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Batch
{
    public class EmailTemplateContext
    {
        public string DeviceAuthenticationCode { get; set; }

        public string EmailAddressVerificationUrl { get; set; }

        /// <summary>
        /// Reads the first user, so an empty UserList makes this throw. It is virtual so a subclass
        /// can supply a value without users.
        /// </summary>
        public virtual string EmailAddress => _userList[0].EmailAddress;

        public DateTime ExpectedDueDate { get; set; }

        public virtual string FirstName => _userList[0].FirstName;

        public int? IntervalId { get; set; }
        
        public string IntervalName { get; set; }

        public bool IsPortalRequest { get; set; }

        public virtual string LastName => _userList[0].LastName;
        
        public int? ProjectId { get; set; }
        
        public string ProjectName { get; set; }

        public string PortalName { get; set; }
        
        public int? SubjectId { get; set; }
        
        public string ReferenceId { get; set; }
        
        public string TangoAccountId { get; set; }

        public DateTime UserCreationDate { get; set; }

        public string LoginUrl { get; set; }

        public string EntityUrl { get; set; }

        public string ResetPasswordUrl { get; set; }

        public string UnlockAccountUrl { get; set; }

        public virtual string Username => Email.GetUsernames(_userList);

        public IUser User
        {
            get { return UserList[0]; }
            // Clears and refills the list object currently held, so a list passed in through
            // UserList is itself changed.
            set { UserList.Clear(); UserList.Add(value); }
        }

        public IList<IUser> UserList
        {
            get { return _userList; }
            set { _userList = value; }
        }

        /// <summary>
        /// A new context holds one placeholder user, so the first-user properties work before any
        /// real user is set.
        /// </summary>
        private IList<IUser> _userList = new List<IUser> { new User(-1, -1, UserType.Unknown) };

        public HashSet<EmailTemplateTag> AllowedTags { get; set; }

        /// <summary>
        /// With this constructor the allowed set starts empty, so every tag renders as "Tag Not
        /// Allowed: ..." until tags are added.
        /// </summary>
        public EmailTemplateContext()
        {
            AllowedTags = new HashSet<EmailTemplateTag>();
        }

        /// <summary>
        /// A null set disables the check. AllowedTags?.Contains(...) == false evaluates to false
        /// when AllowedTags is null, so every tag is allowed.
        /// </summary>
        public EmailTemplateContext(HashSet<EmailTemplateTag> allowedTags)
        {
            AllowedTags = allowedTags;
        }

        /// <summary>
        /// The expiry is computed before the switch for every allowed tag, including tags that use
        /// no token. Tags with no case return null.
        /// </summary>
        public string GetTagValue(EmailTemplateTag emailTemplateTag, IDictionary<string,string> parameters = null)
        {
            if (AllowedTags?.Contains(emailTemplateTag) == false)
                return "Tag Not Allowed: " + emailTemplateTag.ToString();

            var expirationDate = GetExpirationDate(parameters);

            switch (emailTemplateTag)
            {
                case EmailTemplateTag.DeviceAuthenticationCode:
                    return DeviceAuthenticationCode;
                case EmailTemplateTag.EmailAddressVerificationUrl:
                    // The configured URL must contain {token} for the token to appear. If the URL
                    // property is null, Replace throws, and the string overload then returns the
                    // raw marker.
                    var verifyemailToken = new ExpiringSecurityToken(User.UserId, SecurityTokenType.VerifyEmailAddress, expirationDate);
                    return EmailAddressVerificationUrl.Replace("{token}", verifyemailToken.ToString());
                case EmailTemplateTag.EmailAddress:
                    return EmailAddress;
                case EmailTemplateTag.ExpectedDueDate:
                    // Uses the current culture's short date format; an unset ExpectedDueDate
                    // renders DateTime.MinValue.
                    return ExpectedDueDate.ToShortDateString();
                case EmailTemplateTag.FirstName:
                    return FirstName;
                case EmailTemplateTag.IntervalName:
                    return IntervalName;
                case EmailTemplateTag.LastName:
                    return LastName;
                case EmailTemplateTag.LoginUrl:
                    return LoginUrl;
                case EmailTemplateTag.PortalName:
                    return PortalName;
                case EmailTemplateTag.ProjectName:
                    return ProjectName;
                case EmailTemplateTag.ReferenceId:
                    return ReferenceId;
                case EmailTemplateTag.ResetPasswordUrl:
                    var resetPasswordToken = new ExpiringSecurityToken(User.UserId, SecurityTokenType.ResetPassword, expirationDate);
                    return ResetPasswordUrl.Replace("{token}", resetPasswordToken.ToString());
                case EmailTemplateTag.SystemAdministratorEmailAddress:
                    return ApplicationContext.CymeVikDbSettings.SystemAdministratorEmailAddress;
                case EmailTemplateTag.TangoAccountId:
                    return TangoAccountId;
                case EmailTemplateTag.EntityUrl:
                    return EntityUrl;
                case EmailTemplateTag.UnlockAccountUrl:
                    var unlockAccountToken = new ExpiringSecurityToken(User.UserId, SecurityTokenType.UnlockAccount, expirationDate);
                    return UnlockAccountUrl.Replace("{token}", unlockAccountToken.ToString());
                case EmailTemplateTag.Username:
                    return Username;
            }
            return null;
        }

        /// <summary>
        /// Splits on ':' and uses only the first two parts, so in "A:b:c" the "c" is ignored. Any
        /// exception from parsing or lookup returns the tag wrapped in percent signs again, leaving
        /// the template text as it was.
        /// </summary>
        internal string GetTagValue(string tag)
        {
            try
            {
                var tagAndParameters = tag.Split(':');
                var emailTemplateTag = EnumUtils.Parse<EmailTemplateTag>(tagAndParameters[0], true);
                if(tagAndParameters.Length == 1)
                    return GetTagValue(emailTemplateTag);
                return GetTagValue(emailTemplateTag, tagAndParameters[1].ToParameterDictionary(','));
            }
            catch
            {
                return "%" + tag + "%";
            }
        }

        /// <summary>
        /// Adds ExpirationDays, ExpirationHours and ExpirationMinutes, each optional, to local
        /// DateTime.Now. At 10:00 with ExpirationHours=2 the result is 12:00. Null parameters, none
        /// of the keys, or values that cancel out (ExpirationDays=1 with ExpirationHours=-24) leave
        /// the date unchanged and return null.
        /// </summary>
        private static DateTime? GetExpirationDate(IDictionary<string, string> parameters)
        {
            if (parameters == null)
                return null;
            var currentDate = DateTime.Now;
            var expirationDate = currentDate;
            if (parameters.ContainsKey(EmailTemplateTagParameters.ExpirationDays.ToString()))
            {
                var expirationDays = parameters[EmailTemplateTagParameters.ExpirationDays.ToString()];
                expirationDate = expirationDate.AddDays(TypeConvert.ChangeType<int>(expirationDays));
            }
            if (parameters.ContainsKey(EmailTemplateTagParameters.ExpirationHours.ToString()))
            {
                var expirationHours = parameters[EmailTemplateTagParameters.ExpirationHours.ToString()];
                expirationDate = expirationDate.AddHours(TypeConvert.ChangeType<int>(expirationHours));
            }
            if (parameters.ContainsKey(EmailTemplateTagParameters.ExpirationMinutes.ToString()))
            {
                var expirationMinutes = parameters[EmailTemplateTagParameters.ExpirationMinutes.ToString()];
                expirationDate = expirationDate.AddMinutes(TypeConvert.ChangeType<int>(expirationMinutes));
            }
            if (expirationDate == currentDate)
                return null;
            return expirationDate;
        }
    }
}
