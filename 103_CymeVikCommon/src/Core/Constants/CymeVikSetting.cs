/*
 * Names settings for HTTP, rate limits, encryption, SMTP checks and timed jobs.
 */
namespace CymeVik.Common.Core.Constants
{
    /// <summary>
    /// Values follow declaration order from zero, so inserting a member renumbers every member
    /// after it.
    /// </summary>
    public enum CymeVikSetting
    {
        AllowCulturePreference,
        AllowHttp,
        ApiRequestsPerMinuteAllowed,
        EmailerIntervalSeconds,
        ErrorEmailAddress,
        EncryptParameters,
        EncryptRawExport,
        IgnoreInvalidSmtpServer,
        ReloadSession,
        SmtpConfigurationTestTimeoutSeconds,
        SmtpConfigurationWarningSeconds,
        SchedulerActive,
        SmtpMonitorIntervalSeconds,
        SubjectNotificationsIntervalSeconds,
        UrlConfigurationWarningSeconds,
        UrlPingSeconds,
    }
}
