/*
 * Keeps the older error set on a nested Legacy class of the partial ErrorDefinition, created once
 * by static initializers. The codes span several blocks beyond 1xxx: 0, 1001 to 1007, 2010 to 2090
 * for database errors that each carry the exception first, 3010 to 3030 for passwords and
 * usernames, 4010 to 4100 for logins, 5010, 6010, 7010, and 99010 and 99020. Types are mixed,
 * including Concurrency, Duplicate and ServerConfiguration, so each definition's ErrorType, not
 * its class, says how it is classified.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 1xxx Errors are considered to be Legacy, they represent old python service errors. We are working
    // under the assumption that we are no longer using these services as error handlers unless there is
    // a specific error that we know should still exist. If you create a bug to look at this or remove
    // this we will do that, so don't remove until you have asked. Feel free to create any error you
    // need in the other stuff.
    public partial class ErrorDefinition
    {
        public static class Legacy
        {
            /// <summary>
            /// Code 0 with one ErrorMessage string; the only zero code in this class.
            /// </summary>
            public static readonly ErrorDefinition<string> DevelopmentPlaceholder = new ErrorDefinition<string>
            (
                errorCode: 0,
                name: "DevelopmentPlaceholder",
                type: ErrorType.Concurrency,
                ErrorParameterKey.ErrorMessage
            );

            /// <summary>
            /// Carries the exception; General.ConcurrencyError (10002) is the variant that carries
            /// a description string.
            /// </summary>
            public static readonly ErrorDefinition<Exception> ConcurrencyError = new ErrorDefinition<Exception>
            (
                errorCode: 1001,
                name: "ConcurrencyError",
                type: ErrorType.Concurrency,
                ErrorParameterKey.Exception
            );

            /// <summary>
            /// 1002, 1006 and 1007 take no parameters and are all typed NotAuthorized.
            /// </summary>
            public static readonly ErrorDefinition InvalidToken = new ErrorDefinition
            (
                errorCode: 1002,
                name: "InvalidToken",
                type: ErrorType.NotAuthorized
            );

            /// <summary>
            /// 1004 is typed NotFound and 1005 UnexpectedError; neither takes a parameter.
            /// </summary>
            public static readonly ErrorDefinition ResourceNotFound = new ErrorDefinition
            (
                errorCode: 1004,
                name: "ResourceNotFound",
                type: ErrorType.NotFound
            );

            public static readonly ErrorDefinition UnsupportedMediaType = new ErrorDefinition
            (
                errorCode: 1005,
                name: "UnsupportedMediaType",
                type: ErrorType.UnexpectedError
            );
            public static readonly ErrorDefinition Unauthorized = new ErrorDefinition
            (
                errorCode: 1006,
                name: "Unauthorized",
                type: ErrorType.NotAuthorized
            );

            /// <summary>
            /// 1007 follows 1006; 1003 stays free because WebApiErrorCode gives it to KeyNotFound.
            /// </summary>
            public static readonly ErrorDefinition ExpiredToken = new ErrorDefinition
            (
                errorCode: 1007,
                name: "ExpiredToken",
                type: ErrorType.NotAuthorized
            );

            /// <summary>
            /// Sits in Legacy with a 99xxx code; it takes no parameters and is typed
            /// UnexpectedError.
            /// </summary>
            public static readonly ErrorDefinition NoAuthorizationDefined = new ErrorDefinition
            (
                errorCode: 99010,
                name: "NoAuthorizationDefined",
                type: ErrorType.UnexpectedError
            );

            /// <summary>
            /// Carries the configuration error text through the ConfigurationErrors key, then the
            /// application's and the database's versions.
            /// </summary>
            public static readonly ErrorDefinition<string, string, string> ServerConfigurationError = new ErrorDefinition<string, string, string>
            (
                errorCode: 99020,
                name: "ServerConfigurationError",
                type: ErrorType.ServerConfiguration,
                ErrorParameterKey.ConfigurationErrors,
                ErrorParameterKey.AppVersion,
                ErrorParameterKey.DbVersion
            );

            /// <summary>
            /// Exception first, then table, column and constraint name as strings; for a check on
            /// Orders.Qty named CK_Qty pass the exception, "Orders", "Qty" and "CK_Qty".
            /// </summary>
            public static readonly ErrorDefinition<Exception, string, string, string> SqlCheckConstraint = new ErrorDefinition<Exception, string, string, string>
            (
                errorCode: 2010,
                name: "SqlCheckConstraint",
                type: ErrorType.UnexpectedError,
                ErrorParameterKey.Exception,
                ErrorParameterKey.Table,
                ErrorParameterKey.Column,
                ErrorParameterKey.Name
            );

            /// <summary>
            /// Carries only the exception, like 2060 and 2070, so any table or key detail has to be
            /// read from the exception.
            /// </summary>
            public static readonly ErrorDefinition<Exception> SqlDataInUse = new ErrorDefinition<Exception>
            (
                errorCode: 2020,
                name: "SqlDataInUse",
                type: ErrorType.UnexpectedError,
                ErrorParameterKey.Exception
            );

            /// <summary>
            /// Typed Duplicate, as is 2040; carries table, field name and the duplicated value
            /// after the exception.
            /// </summary>
            public static readonly ErrorDefinition<Exception, string, string, string> SqlDuplicateKey = new ErrorDefinition<Exception, string, string, string>
            (
                errorCode: 2030,
                name: "SqlDuplicateKey",
                type: ErrorType.Duplicate,
                ErrorParameterKey.Exception,
                ErrorParameterKey.Table,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.FieldValue
            );

            /// <summary>
            /// The primary-key variant carries just the table and the value after the exception,
            /// with no field name.
            /// </summary>
            public static readonly ErrorDefinition<Exception, string, string> SqlDuplicatePrimaryKey = new ErrorDefinition<Exception, string, string>
            (
                errorCode: 2040,
                name: "SqlDuplicatePrimaryKey",
                type: ErrorType.Duplicate,
                ErrorParameterKey.Exception,
                ErrorParameterKey.Table,
                ErrorParameterKey.Value
            );

            /// <summary>
            /// 2050 and 2051 carry the same three values, exception, table and the foreign-key
            /// table, and differ only by code and name.
            /// </summary>
            public static readonly ErrorDefinition<Exception, string, string> SqlForeignKeyViolation = new ErrorDefinition<Exception, string, string>
            (
                errorCode: 2050,
                name: "SqlForeignKeyViolation",
                type: ErrorType.UnexpectedError,
                ErrorParameterKey.Exception,
                ErrorParameterKey.Table,
                ErrorParameterKey.ForeignKeyTable
            );

            public static readonly ErrorDefinition<Exception, string, string> SqlForeignKeyDeleteViolation = new ErrorDefinition<Exception, string, string>
            (
                errorCode: 2051,
                name: "SqlForeignKeyDeleteViolation",
                type: ErrorType.UnexpectedError,
                ErrorParameterKey.Exception,
                ErrorParameterKey.Table,
                ErrorParameterKey.ForeignKeyTable
            );

            /// <summary>
            /// Carries only the exception, for database errors that no more specific definition in
            /// this class takes.
            /// </summary>
            public static readonly ErrorDefinition<Exception> SqlGenericError = new ErrorDefinition<Exception>
            (
                errorCode: 2060,
                name: "SqlGenericError",
                type: ErrorType.UnexpectedError,
                ErrorParameterKey.Exception
            );

            /// <summary>
            /// 2070 and 2071 split on whether the offending value is known: 2071 adds it as a
            /// string after the exception.
            /// </summary>
            public static readonly ErrorDefinition<Exception> SqlInvalidData = new ErrorDefinition<Exception>
            (
               errorCode: 2070,
               name: "SqlInvalidData",
               type: ErrorType.UnexpectedError,
               ErrorParameterKey.Exception
            );

            public static readonly ErrorDefinition<Exception, string> SqlInvalidDataForType = new ErrorDefinition<Exception, string>
            (
               errorCode: 2071,
               name: "SqlInvalidDataForType",
               type: ErrorType.UnexpectedError,
               ErrorParameterKey.Exception,
               ErrorParameterKey.Value
            );

            /// <summary>
            /// Table then column after the exception; the column is the one that received the null.
            /// </summary>
            public static readonly ErrorDefinition<Exception, string, string> SqlNullInNotNullField = new ErrorDefinition<Exception, string, string>
            (
                errorCode: 2080,
                name: "SqlNullInNotNullField",
                type: ErrorType.UnexpectedError,
                ErrorParameterKey.Exception,
                ErrorParameterKey.Table,
                ErrorParameterKey.Column
            );

            /// <summary>
            /// A timeout (-2), a deadlock (1205) or a permission failure (229) of the database
            /// itself rather than of the data.
            /// </summary>
            public static readonly ErrorDefinition<Exception> SqlDatabaseError = new ErrorDefinition<Exception>
            (
                errorCode: 2090,
                name: "SqlDatabaseError",
                type: ErrorType.UnexpectedError,
                ErrorParameterKey.Exception
            );

            /// <summary>
            /// The int is how many earlier passwords may not be repeated; for a count of 5, pass 5,
            /// not the list of passwords.
            /// </summary>
            public static readonly ErrorDefinition<int> PasswordCannotReuse = new ErrorDefinition<int>
            (
                errorCode: 3010,
                name: "PasswordCannotReuse",
                type: ErrorType.Validation,
                ErrorParameterKey.PasswordNonRepeatCount
            );

            /// <summary>
            /// No parameters; typed NotAuthorized, unlike the Validation checks 3010 and 3012 to
            /// 3018.
            /// </summary>
            public static readonly ErrorDefinition PasswordExpired = new ErrorDefinition
            (
                errorCode: 3011,
                name: "PasswordExpired",
                type: ErrorType.NotAuthorized
            );

            /// <summary>
            /// Field name then the minimum length as an int; for a minimum of 8 pass the field's
            /// name and 8.
            /// </summary>
            public static readonly ErrorDefinition<string, int> PasswordMinLength = new ErrorDefinition<string, int>
            (
                errorCode: 3012,
                name: "PasswordMinLength",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.MinimumPasswordLength
            );

            /// <summary>
            /// 3013 to 3018 each carry just the field name, so the code alone says which password
            /// rule failed.
            /// </summary>
            public static readonly ErrorDefinition<string> PasswordNotDifferent = new ErrorDefinition<string>
            (
                errorCode: 3013,
                name: "PasswordNotDifferent",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName
            );

            /// <summary>
            /// The empty-password case; like 3013 it carries only the field name.
            /// </summary>
            public static readonly ErrorDefinition<string> PasswordRequired = new ErrorDefinition<string>
            (
                errorCode: 3014,
                name: "PasswordRequired",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName
            );

            public static readonly ErrorDefinition<string> PasswordRequiresLowerCase = new ErrorDefinition<string>
            (
                errorCode: 3015,
                name: "PasswordRequiresLowerCase",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName
            );

            public static readonly ErrorDefinition<string> PasswordRequiresNumber = new ErrorDefinition<string>
            (
                errorCode: 3016,
                name: "PasswordRequiresNumber",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName
            );

            public static readonly ErrorDefinition<string> PasswordRequiresSymbol = new ErrorDefinition<string>
            (
                errorCode: 3017,
                name: "PasswordRequiresSymbol",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName
            );

            public static readonly ErrorDefinition<string> PasswordRequiresUpperCase = new ErrorDefinition<string>
            (
                errorCode: 3018,
                name: "PasswordRequiresUpperCase",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName
            );

            /// <summary>
            /// Like PasswordExpired, a login refusal: the user must set a new password first.
            /// </summary>
            public static readonly ErrorDefinition<int> PasswordNeedsToChange = new ErrorDefinition<int>
            (
                errorCode: 3019,
                name: "PasswordNeedsToChange",
                type: ErrorType.NotAuthorized,
                ErrorParameterKey.UserId
            );

            /// <summary>
            /// The username comes before the field name, the reverse of the field-first order in
            /// 3012.
            /// </summary>
            public static readonly ErrorDefinition<string, string> UsernameExist = new ErrorDefinition<string, string>
            (
                errorCode: 3030,
                name: "UsernameExist",
                type: ErrorType.Validation,
                ErrorParameterKey.Username,
                ErrorParameterKey.FieldName
            );

            /// <summary>
            /// 4010, 4020, 4040 and 4050 take no parameters and are NotAuthorized; 4030 also takes
            /// none but is typed Validation.
            /// </summary>
            public static readonly ErrorDefinition AccountLocked = new ErrorDefinition
            (
                errorCode: 4010,
                name: "AccountLocked",
                type: ErrorType.NotAuthorized
            );

            public static readonly ErrorDefinition EmailAddressNotVerified = new ErrorDefinition
            (
                errorCode: 4020,
                name: "EmailAddressNotVerified",
                type: ErrorType.NotAuthorized
            );

            /// <summary>
            /// The one Validation error in the 4xxx block; every other 4xxx definition is
            /// NotAuthorized.
            /// </summary>
            public static readonly ErrorDefinition InvalidPassword = new ErrorDefinition
            (
                errorCode: 4030,
                name: "InvalidPassword",
                type: ErrorType.Validation
            );

            /// <summary>
            /// Carries nothing to say whether the username or the password was the wrong one.
            /// </summary>
            public static readonly ErrorDefinition InvalidUsernameOrPassword = new ErrorDefinition
            (
                errorCode: 4040,
                name: "InvalidUsernameOrPassword",
                type: ErrorType.NotAuthorized
            );

            /// <summary>
            /// Takes no parameters, so neither the subject nor the user is named.
            /// </summary>
            public static readonly ErrorDefinition NotAuthorizedToLoginSubject = new ErrorDefinition
            (
                errorCode: 4050,
                name: "NotAuthorizedToLoginSubject",
                type: ErrorType.NotAuthorized
            );

            /// <summary>
            /// The device must be authenticated again; the int is the number of days a device
            /// authentication lasts.
            /// </summary>
            public static readonly ErrorDefinition<int> DeviceNotAuthenticated = new ErrorDefinition<int>
            (
                errorCode: 4060,
                name: "DeviceNotAuthenticated",
                type: ErrorType.NotAuthorized,
                ErrorParameterKey.ExpirationDays
            );

            /// <summary>
            /// Carries the code that was entered, as a string under the Code key.
            /// </summary>
            public static readonly ErrorDefinition<string> InvalidDeviceAuthenticationCode = new ErrorDefinition<string>
            (
                errorCode: 4070,
                name: "InvalidDeviceAuthenticationCode",
                type: ErrorType.NotAuthorized,
                ErrorParameterKey.Code
            );

            /// <summary>
            /// A subject login by an administrator gave a reference id but no project; the subjects
            /// it matches are carried as they were found, so a project can be chosen.
            /// </summary>
            public static readonly ErrorDefinition<object> ProjectIdRequiredForLogin = new ErrorDefinition<object>
            (
                errorCode: 4080,
                name: "ProjectIdRequiredForLogin",
                type: ErrorType.NotAuthorized,
                ErrorParameterKey.SearchResults
            );

            /// <summary>
            /// 4090 and 4100 each carry one string, the reference id and the IP address
            /// respectively, and are typed NotAuthorized.
            /// </summary>
            public static readonly ErrorDefinition<string> ReferenceIdNotFound = new ErrorDefinition<string>
            (
                errorCode: 4090,
                name: "ReferenceIdNotFound",
                type: ErrorType.NotAuthorized,
                ErrorParameterKey.ReferenceId
            );

            public static readonly ErrorDefinition<string> UnauthorizedIpAddress = new ErrorDefinition<string>
            (
                errorCode: 4100,
                name: "UnauthorizedIpAddress",
                type: ErrorType.NotAuthorized,
                ErrorParameterKey.IpAddress
            );

            /// <summary>
            /// LimitingEntity names what is full as a string and Allowed is its limit as an int;
            /// for a site capped at 100 pass its name and 100.
            /// </summary>
            public static readonly ErrorDefinition<string, int> EnrollmentFull = new ErrorDefinition<string, int>
            (
                errorCode: 5010,
                name: "EnrollmentFull",
                type: ErrorType.Validation,
                ErrorParameterKey.LimitingEntity,
                ErrorParameterKey.Allowed
            );

            /// <summary>
            /// Takes no parameters and is typed NotAuthorized; it is the only definition in the
            /// 6xxx block.
            /// </summary>
            public static readonly ErrorDefinition PortalAccountCreationNotAllowed = new ErrorDefinition
            (
                errorCode: 6010,
                name: "PortalAccountCreationNotAllowed",
                type : ErrorType.NotAuthorized
            );

            /// <summary>
            /// MaxSeconds is the upper bound as an int; for a limit of 3600 seconds pass 3600, not
            /// the remaining seconds that were refused.
            /// </summary>
            public static readonly ErrorDefinition<int> RemainingSecondsTooLong = new ErrorDefinition<int>
            (
                errorCode: 7010,
                name: "RemainingSecondsTooLong",
                type: ErrorType.Validation,
                ErrorParameterKey.MaxSeconds
            );
        }
    }
}
