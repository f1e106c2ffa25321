/*
 * Defines numeric codes for error conditions as an int-backed enum. Every member's value is set
 * explicitly, so reordering members leaves each number unchanged, while editing a value changes
 * what that number means. Codes 0 to 5 cover general conditions, and the rest fall in a block from
 * 401016 to 401078.
 */
namespace CymeVik.Common.Core.Constants
{
	public enum ErrorCode
	{
		/// <summary>
		/// None is 0, which is the value a default ErrorCode field or a new array element holds.
		/// Zero therefore reads as "no code set".
		/// </summary>
		None = 0,
		UnhandledException = 1,
		InvalidFileType= 2,
		InvalidLicense = 3,
		LicenseInsufficient = 4,

		//Generic errors

		CymeVikErrorWithNoValidationMessage = 5,

		/// <summary>
		/// Numbering jumps from 5 to 401016 here, and no member has a value in between. Casting
		/// such a number to ErrorCode still succeeds, but ToString then prints the bare number.
		/// </summary>
		ProjectRawImportEntityCountDifferent = 401016,

		ProjectRawImportEntityCodeTaken = 401017,

		ProjectRawImportEntityNotFound = 401018,

		ProjectRawImportMultipleMedicationClassesWithTheSameName = 401019,

		ProjectRawImportUniversalDataDifferent = 401020,

		/// <summary>
		/// 401021 is skipped between the previous member and this one, so no member has that value.
		/// </summary>
		ProjectRawImportNotAuthorized = 401022,
		AccountIsLocked = 401023,

		BlockSizeMustBeGreaterThanOne = 401024,

		BlockSizeTooSmall = 401025,

		BlockSizeWrongMultiple = 401026,

		BlockSizeWrongType = 401027,

		CustomPortalPasswordExpired = 401028,
		CustomPortalLogSubjectInEmailNotVerified = 401029,
		CustomPortalLogSubjectInPasswordExpired = 401030,
		EmailAddressNotVerified = 401031,
		EmailNotFound = 401032,
		EmailTemplateHasInvalidTag = 401033,
		ExpectedNodeNotFound = 401034,

		DataEntryConcurrecyError = 401035,

		HostNameNotConfiguredCorrectly = 401036,
		FilterCannotContainCommentChar = 401037,
		FilterHasInvalidAlias = 401038,
		FilterHasInvalidItem = 401039,
		FilterHasInvalidSql = 401040,
		FilterHasMissingEndQuote = 401041,
		FilterHasTooManyVariables = 401042,
		FilterItemTooLong = 401043,
		FilterMustUseAtLeastOneVariable = 401044,
		FqdnHasInvalidCharacters = 401045,
		FqdnMustBeUnique = 401046,
		FqdnTooLong = 401047,
		InvalidCaptcha = 401048,
		PasswordExpired = 401049,
		IntervalIsNotCreatable = 401050,
		IntervalIsNotEditable = 401051,
		InvalidDate = 401052,
		InvalidHostName = 401053,
		InvalidUsernameOrPassword = 401054,
		InvalidPasswordForChangePassword = 401055,
		InvalidSmtpConfiguration = 401056,
		InvalidXmlFile = 401057,
		MustBeFutureDate = 401058,
		NotAuthorizedToLoginSubject = 401059,
		PasswordCannotReuse = 401060,
		PasswordMinLength = 401061,
		PasswordNotDifferent = 401062,
		PasswordRequiresLowerCase = 401063,
		PasswordRequiresUpperCase = 401064,
		PasswordRequiresNumber = 401065,
		PasswordRequiresSymbol = 401066,
		PasswordStrengthTooWeak = 401067,
		PasswordTooShort = 401068,
		PortalAnonymousSurveysNotEnabled = 401069,
		PortalAnonymousSurveyIntervalNotDefined = 401070,
		PortalHostNameNotConfiguredCorrectly = 401071,
		PortalRegistrationNotAllowed = 401072,
		ReferenceIdIsNotUnique = 401073,

		Required = 401074,
		SmtpServerNotConfiguredCorrectly = 401075,
		UsernameDoesNotExist = 401076,
		UsernameExists = 401077,
		/// <summary>
		/// The compiler accepts two enum members with the same value. A new member must be given a
		/// number no other member uses, or the two become indistinguishable.
		/// </summary>
		VariableUsedInDataViewNotExportable = 401078,
	}
}
