/*
 * Collects the 10xxx general errors, 10001 to 10021, on a nested General class of the partial
 * ErrorDefinition, built once by static initializers. Unlike the feature classes they mix
 * ErrorType values: Validation for most, NotFound for 10003, 10007 and 10015, NotAuthorized for
 * 10009, 10013, 10014 and 10021, UnexpectedError for 10011 and ServerConfiguration for 10019.
 * Fields are not in code order, so the next free code is found by reading every errorCode here,
 * not the last field.
 */
using CymeVik.Common.Core.Enums;
using System;
using System.Collections.Generic;

namespace CymeVik.Common.Core.Errors
{
    // 10xxx Errors are general errors that may occur anywhere.
    public partial class ErrorDefinition
    {
        public static class General
        {
            /// <summary>
            /// Takes no parameters, so its key array is empty and only the code 10001 identifies
            /// it.
            /// </summary>
            public static readonly ErrorDefinition ChangeReasonRequired = new ErrorDefinition
            (
                errorCode: 10001,
                name: "ChangeReasonRequired",
                type: ErrorType.Validation
            );

            /// <summary>
            /// 10015 sits out of order here and is typed NotFound; its two strings are the keys as
            /// supplied, then the step that failed.
            /// </summary>
            public static readonly ErrorDefinition<string, string> CompositeKeyValidationError = new ErrorDefinition<string, string>
            (
                errorCode: 10015,
                name: "CompositKeyValidationError",
                type: ErrorType.NotFound,
                ErrorParameterKey.SuppliedKeys,
                ErrorParameterKey.FailedStep
            );

            /// <summary>
            /// Carries a free-text Description; Legacy.ConcurrencyError (1001) is a separate
            /// definition of type Concurrency that carries an exception instead.
            /// </summary>
            public static readonly ErrorDefinition<string> ConcurrencyError = new ErrorDefinition<string>
            (
                errorCode: 10002,
                name: "ConcurrencyError",
                type: ErrorType.Validation,
                ErrorParameterKey.Description
            );

            /// <summary>
            /// Typed NotFound but carries a message rather than a file name, unlike 10004 and
            /// 10006.
            /// </summary>
            public static readonly ErrorDefinition<string> FileNotFound = new ErrorDefinition<string>
            (
                errorCode: 10003,
                name: "FileNotFound",
                type: ErrorType.NotFound,
                ErrorParameterKey.ErrorMessage
            );

            /// <summary>
            /// Carries only the file name; 10006 adds an ErrorMessage after the name.
            /// </summary>
            public static readonly ErrorDefinition<string> InvalidFileType = new ErrorDefinition<string>
            (
                errorCode: 10004,
                name: "InvalidFileType",
                type: ErrorType.Validation,
                ErrorParameterKey.FileName
            );

            /// <summary>
            /// 10005 has no parameters, while 10008 carries the allowed and required counts.
            /// </summary>
            public static readonly ErrorDefinition InvalidLicense = new ErrorDefinition
            (
                errorCode: 10005,
                name: "InvalidLicense",
                type: ErrorType.Validation
            );

            public static readonly ErrorDefinition<string, string> InvalidXmlFile = new ErrorDefinition<string, string>
            (
                errorCode: 10006,
                name: "InvalidXmlFile",
                type: ErrorType.Validation,
                ErrorParameterKey.FileName,
                ErrorParameterKey.ErrorMessage
            );

            /// <summary>
            /// Takes a single CompositeKey string, while 10015 takes the supplied keys and the
            /// failed step.
            /// </summary>
            public static readonly ErrorDefinition<string> KeyNotFound = new ErrorDefinition<string>
            (
                errorCode: 10007,
                name: "KeyNotFound",
                type: ErrorType.NotFound,
                ErrorParameterKey.CompositeKey
            );

            /// <summary>
            /// Allowed comes before Required, both ints; for a licence allowing 50 where 60 are
            /// needed, pass 50 then 60.
            /// </summary>
            public static readonly ErrorDefinition<int, int> LicenseInsufficient = new ErrorDefinition<int, int>
            (
                errorCode: 10008,
                name: "LicenseInsufficient",
                type: ErrorType.Validation,
                ErrorParameterKey.Allowed,
                ErrorParameterKey.Required
            );

            /// <summary>
            /// The only parameter is the role list, typed IEnumerable&lt;UserRole&gt;, so any
            /// sequence of roles fits.
            /// </summary>
            public static readonly ErrorDefinition<IEnumerable<UserRole>> NotAuthorized = new ErrorDefinition<IEnumerable<UserRole>>
            (
                errorCode: 10009,
                name: "NotAuthorized",
                type: ErrorType.NotAuthorized,
                ErrorParameterKey.UserRoles
            );

            /// <summary>
            /// Controller, Action and Reason are strings and the fourth value, under the UserRoles
            /// key, is a sequence of UserPermission; 10009, 10013 and 10021 share the Name
            /// "NotAuthorized" and differ by code and parameter types.
            /// </summary>
            public static readonly ErrorDefinition<string, string, string, IEnumerable<UserPermission>> NotAuthorizedPermission = new ErrorDefinition<string, string, string, IEnumerable<UserPermission>>
            (
                errorCode: 10013,
                name: "NotAuthorized",
                type: ErrorType.NotAuthorized,
                ErrorParameterKey.Controller, ErrorParameterKey.Action, ErrorParameterKey.Reason, ErrorParameterKey.UserRoles
            );

            /// <summary>
            /// The same as NotAuthorizedPermission for the permission objects of the business layer
            /// (CymeVik.Business.Security.Permission), which this assembly cannot name; they are
            /// carried as objects.
            /// </summary>
            public static readonly ErrorDefinition<string, string, string, IEnumerable<object>> NotAuthorizedPermissionNew = new ErrorDefinition<string, string, string, IEnumerable<object>>
            (
                errorCode: 10021,
                name: "NotAuthorized",
                type: ErrorType.NotAuthorized,
                ErrorParameterKey.Controller, ErrorParameterKey.Action, ErrorParameterKey.Reason, ErrorParameterKey.UserRoles
            );

            /// <summary>
            /// Carries the missing parameter's name under the FieldName key.
            /// </summary>
            public static readonly ErrorDefinition<string> RequiredParameterMissing = new ErrorDefinition<string>
            (
                errorCode: 10010,
                name: "RequiredParameterMissing",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName
            );

            /// <summary>
            /// No parameters; typed NotAuthorized like 10009 rather than Validation.
            /// </summary>
            public static readonly ErrorDefinition UnableToAuthenticate = new ErrorDefinition
            (
                errorCode: 10014,
                name: "UnableToAuthenticate",
                type: ErrorType.NotAuthorized
            );

            /// <summary>
            /// The only UnexpectedError in this class; it carries the exception itself rather than
            /// its message.
            /// </summary>
            public static readonly ErrorDefinition<Exception> UnhandledException = new ErrorDefinition<Exception>
            (
                errorCode: 10011,
                name: "UnhandledException",
                type: ErrorType.UnexpectedError,
                ErrorParameterKey.Exception
            );

            /// <summary>
            /// Carries a message string under ErrorMessage; compare 10011, which holds an
            /// Exception.
            /// </summary>
            public static readonly ErrorDefinition<string> UnexpectedError = new ErrorDefinition<string>
            (
                errorCode: 10012,
                name: "UnexpectedError",
                type: ErrorType.Validation,
                ErrorParameterKey.ErrorMessage
            );

            /// <summary>
            /// The name of the parameter or field comes first, then the value it was given.
            /// </summary>
            public static readonly ErrorDefinition<string, string> InvalidParameterValue = new ErrorDefinition<string, string>
            (
                errorCode: 10016,
                name: "InvalidParameterValue",
                type: ErrorType.Validation,
                ErrorParameterKey.PropertyName,
                ErrorParameterKey.Value
            );

            /// <summary>
            /// Carries the kind of thing that is locked, such as "Encounter" or "Custom Entity Set".
            /// </summary>
            public static readonly ErrorDefinition<string> Locked = new ErrorDefinition<string>
            (
                errorCode: 10017,
                name: "Locked",
                type: ErrorType.Validation,
                ErrorParameterKey.EntityName
            );

            /// <summary>
            /// The reason is free text saying what is not allowed and why.
            /// </summary>
            public static readonly ErrorDefinition<string> NotAllowed = new ErrorDefinition<string>
            (
                errorCode: 10018,
                name: "NotAllowed",
                type: ErrorType.Validation,
                ErrorParameterKey.Reason
            );

            /// <summary>
            /// The application is locked (a maintenance window), so no request is served.
            /// </summary>
            public static readonly ErrorDefinition ApplicationLocked = new ErrorDefinition
            (
                errorCode: 10019,
                name: "ApplicationLocked",
                type: ErrorType.ServerConfiguration
            );

            /// <summary>
            /// Takes no parameters, so ParameterKeys is empty.
            /// </summary>
            public static readonly ErrorDefinition CaptchaFailed = new ErrorDefinition
            (
                errorCode: 10020,
                name: "CaptchaFailed",
                type: ErrorType.Validation
            );
        }
    }
}
