/*
 * Carries the system configuration form between the stored settings and the web page. The settings
 * constructor copies values out of an ICymeVikDbSettings for display, and Update writes the edited
 * values back onto a settings object. Validate adds checks that the attributes cannot express: the
 * server address syntax, the log directory's permissions and an optional live SMTP test. It
 * collects every failure, so the form can show them all at once.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Security.AccessControl;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.App._mvc.Models.SystemConfiguration
{
    /// <summary>
    /// Implementing IValidatableObject lets model validation call Validate, which adds checks that
    /// depend on the environment and on several fields together.
    /// </summary>
    public class ConfigurationModel : IValidatableObject
    {
        [Display(Name = "Help URL")]
        public string ApplicationHelpUrl { get; set; }

        [Display(Name = "External Server Address"), Required]
        public string ExternalServerAddress { get; set; }

        [Display(Name = "Ignore invalid SMTP settings")]
        public bool IgnoreInvalidSmtpSettings { get; set; }

        [Required, Display(Name = "Log Directory")]
        public string LogDirectory { get; set; }

        [Display(Name = "Long Query Timeout (seconds)"), Required]
        public int LongQueryTimeoutSeconds { get; set; }

        [Required, Display(Name = "Password Sender Address")]
        public string ResetPasswordFromEmailAddress { get; set; }

        [Display(Name = "Password Reset Email Valid Time (hours)"), Required]
        public int ResetPasswordValidHours { get; set; }

        [Display(Name = "Automatically Send Errors To GalriNex (Recommmended)")]
        public bool SendErrorsToGalriNex { get; set; }

        /// <summary>
        /// This comes from the posted form and is never read from or written to settings. When
        /// true, Validate runs a live SMTP test even if a server is filled in.
        /// </summary>
        public bool ShouldValidateSmtpSettings { get; set; }

        [Display(Name = "Domain")]
        public string SmtpDomain { get; set; }

        [Display(Name = "Password")]
        public string SmtpPassword { get; set; }

        [Display(Name = "Port")]
        public int SmtpPort { get; set; }

        [Display(Name = "Server")]
        public string SmtpServer { get; set; }

        [Display(Name = "Username")]
        public string SmtpUsername { get; set; }

        [Display(Name = "Session Timeout (minutes)"), Required]
        public int TimeoutMinutes { get; set; }

        /// <summary>
        /// Each part allows one or two digits and the whole string must match, so "1:05:00" passes
        /// and "123:00:00" fails. The ranges are not checked, so "99:99:99" also passes.
        /// </summary>
        [Display(Name = "Restart Interval (HH:MM:SS)"), RegularExpression(@"\A[0-9]{1,2}:[0-9]{1,2}:[0-9]{1,2}\z", ErrorMessage = "Invalid Restart Interval"), Required]
        public string UserNotificationIntervalString { get; set; }

        /// <summary>
        /// Unlike the interval, this is not Required, so a blank start time passes; a value that is
        /// present must match the same HH:MM:SS pattern.
        /// </summary>
        [Display(Name = "Start Time (HH:MM:SS)"), RegularExpression(@"\A[0-9]{1,2}:[0-9]{1,2}:[0-9]{1,2}\z", ErrorMessage = "Invalid Start Time")]
        public string UserNotificationStartTimeString { get; set; }

        [Display(Name = "Enabled")]
        public bool UserNotificationsEnabled { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationModel" /> class.
        /// </summary>
        public ConfigurationModel()
        {
        }

        /// <summary>
        /// This reads settings.SmtpConfig five times, so it must not be null. ApplicationHelpUrl
        /// and the two SMTP flags are not copied and keep their default values.
        /// </summary>
        public ConfigurationModel(ICymeVikDbSettings settings)
        {
            ExternalServerAddress = settings.ExternalServerAddress;
            LogDirectory = settings.LogDirectory;
            LongQueryTimeoutSeconds = settings.LongQueryTimeoutSeconds;
            ResetPasswordFromEmailAddress = settings.ResetPasswordFromEmailAddress;
            ResetPasswordValidHours = settings.ResetPasswordValidHours;
            SendErrorsToGalriNex = settings.SendErrorsToGalriNex;
            SmtpDomain = settings.SmtpConfig.Domain;
            SmtpPassword = settings.SmtpConfig.Password;
            SmtpPort = settings.SmtpConfig.Port;
            SmtpServer = settings.SmtpConfig.Server;
            SmtpUsername = settings.SmtpConfig.Username;
            TimeoutMinutes = settings.TimeoutMinutes;
            UserNotificationIntervalString = settings.UserNotificationIntervalString;
            UserNotificationStartTimeString = settings.UserNotificationStartTimeString;
            UserNotificationsEnabled = settings.UserNotificationsEnabled;
        }

        /// <summary>
        /// Writes the edited values onto the given settings object in place. Nothing here persists
        /// them; that is left to whoever owns the settings object.
        /// </summary>
        public void Update(ICymeVikDbSettings settings)
        {
            settings.ExternalServerAddress = ExternalServerAddress;
            settings.LogDirectory = LogDirectory;
            settings.LongQueryTimeoutSeconds = LongQueryTimeoutSeconds;
            settings.ResetPasswordFromEmailAddress = ResetPasswordFromEmailAddress;
            settings.ResetPasswordValidHours = ResetPasswordValidHours;
            settings.SendErrorsToGalriNex = SendErrorsToGalriNex;
            // AreSettingsValid is set to true without checking the SMTP values copied below.
            settings.SmtpConfig.AreSettingsValid = true;
            settings.SmtpConfig.Domain = SmtpDomain;
            settings.SmtpConfig.Password = SmtpPassword;
            settings.SmtpConfig.Port = SmtpPort;
            settings.SmtpConfig.Server = SmtpServer;
            settings.SmtpConfig.Username = SmtpUsername;
            settings.TimeoutMinutes = TimeoutMinutes;
            settings.UserNotificationIntervalString = UserNotificationIntervalString;
            settings.UserNotificationStartTimeString = UserNotificationStartTimeString;
            settings.UserNotificationsEnabled = UserNotificationsEnabled;
        }

        /// <summary>
        /// Returns a list rather than stopping at the first failure, so errors for the address, log
        /// directory and SMTP can appear together. An empty list means these checks passed.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Used only to turn property expressions into the member names each ValidationResult
            // is attached to, so each error is shown beside its field.
            var reflection = new ReflectionHelper<ConfigurationModel>(); 

            List<ValidationResult> validationResults = new List<ValidationResult>();

            if (!CymeVik.Common.Http.HttpUtils.IsValidUrlSyntax(ExternalServerAddress))
            {
                string message = string.Format("The External Server Address ({0}) is not valid.", ExternalServerAddress);

                validationResults.Add(new ValidationResult(message,
                                                           new[] { reflection.PropertyName(t => t.ExternalServerAddress) }));
            }

            // A WindowsAdminPrincipal skips the log directory check entirely. Any other principal
            // needs FileUtils.HasFileSecurity to report FullControl on LogDirectory.
            bool isWindowsElevated = CymeVikPrincipal.Current is WindowsAdminPrincipal;
            if (!isWindowsElevated && !FileUtils.HasFileSecurity(LogDirectory, FileSystemRights.FullControl))
            {
                string message = string.Format("The Log Directory ({0}) is not writable or does not exist.", LogDirectory);

                validationResults.Add(new ValidationResult(message, new[] { reflection.PropertyName(t => t.LogDirectory) }));
            }

            // IgnoreInvalidSmtpSettings turns off the SMTP test completely and takes precedence
            // over ShouldValidateSmtpSettings.
            if (!IgnoreInvalidSmtpSettings)
            {
                // The test runs when it is explicitly requested or when SmtpServer is null or
                // empty. If a server is filled in and no test was requested, the SMTP settings
                // pass without a test.
                if (ShouldValidateSmtpSettings || string.IsNullOrEmpty(SmtpServer))
                {
                    string smtpTestResult = ServiceLocator<ISystemServices>.Instance.TestSmtpSettings(SmtpServer,
                                                                                                  SmtpDomain,
                                                                                                  SmtpUsername,
                                                                                                  SmtpPassword,
                                                                                                  SmtpPort,
                                                                                                  false);

                    // TestSmtpSettings reports success as a null or empty string. Any text it
                    // returns is the failure reason and is attached to SmtpServer.
                    if (!string.IsNullOrEmpty(smtpTestResult))
                    {
                        validationResults.Add(
                            new ValidationResult(
                                string.Format("The SMTP settings do not seem to be valid.  Failed with the error message: {0}",
                                              smtpTestResult), new[] { reflection.PropertyName(t => t.SmtpServer) }));

                    }
                }
            }

            return validationResults;
        }
    }
}
