/*
 * Lists named configuration settings. Their values are implicit, starting at zero with
 * AllowCulturePreference, so inserting a member renumbers every member after it.
 */
namespace CymeVik.Common.Core.Constants;

public enum CymeVikSetting
{
	AllowCulturePreference, 
	AllowHttp,
	ApiRequestsPerMinuteAllowed, 
	CaptchaMinPassScore,
	CaptchaPrivateKey,
	CaptchaVerifyUrl,
	EmailerIntervalSeconds,
	ErrorEmailAddress,
	EncryptParameters,
	EncryptRawExport,
	IgnoreInvalidSmtpServer,
	OrphanedSessionTimeoutMinutes,
	RawImportGrantAllRoles,
	ReloadSession,
	RewardCardAssumeFailureMinutes,
	SmtpConfigurationTestTimeoutSeconds,
	SmtpConfigurationWarningSeconds,
	SchedulerActive,
	SmtpMonitorIntervalSeconds,
	SubjectNotificationsIntervalSeconds,
	UrlConfigurationWarningSeconds,
	UrlPingSeconds
}
