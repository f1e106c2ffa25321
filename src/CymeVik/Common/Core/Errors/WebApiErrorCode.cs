/*
 * Error codes whose integer values are what WebApiError.Code reports and what its help link
 * appends, so each value must stay fixed once clients use it. Values are grouped by range: 1000s
 * for general request and resource errors, 2000s for SQL failures, 3000s for password and field
 * validation, 4000s for login, 5000s for enrollment, 6000s for portals, 7000s for lockout time and
 * 99000s for server setup.
 */
namespace CymeVik.Common.Core.Errors
{
    public enum WebApiErrorCode
    {
        None = 0,
        ConcurrencyError = 1001,
        InvalidToken = 1002,
        KeyNotFound = 1003,
        ResourceNotFound = 1004,
        Unauthorized = 1006,
        /// <summary>
        /// Declared after 1006 but worth 1005; only the explicit number counts.
        /// </summary>
        UnsupportedMediaType = 1005, 
        NoAuthorizationDefined = 99010,
        ServerConfigurationError = 99020,
        SqlCheckConstraint = 2010,
        SqlDataInUse = 2020,
        SqlDuplicateKey = 2030,
        SqlDuplicatePrimaryKey = 2040,
        SqlForeignKeyViolation = 2050,
        SqlForeignKeyDeleteViolation = 2051,
        SqlGenericError = 2060,
        SqlInvalidData = 2070,
        SqlInvalidDataForType = 2071,
        SqlNullInNotNullField = 2080,
        PasswordCannotReuse = 3010,
        PasswordExpired = 3011,
        PasswordMinLength = 3012,
        PasswordNotDifferent = 3013,
        PasswordRequired = 3014,
        PasswordRequiresMixedCase = 3015,
        PasswordRequiresNumber = 3016,
        PasswordRequiresSymbol = 3017,
        RequiredFieldMissing = 3020,
        UsernameExist = 3030,
        AccountLocked = 4010,
        EmailAddressNotVerified = 4020,
        InvalidPassword = 4030,
        InvalidUsernameOrPassword = 4040,
        NotAuthorizedToLoginSubject = 4050,
        EnrollmentFull = 5010,
        /* The user is valid, but the attempt to create an account from a portal is not allowed. */
        PortalAccountCreationNotAllowed = 6010,
        /* Too many seconds of remaining time in lockout */
        RemainingSecondsTooLong = 7010,
        Unknown = 999999,
    }
}
