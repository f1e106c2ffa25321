/*
 * Declares the 75xxx error definitions for subjects and enrollment as static readonly fields of a
 * nested class inside the partial ErrorDefinition, each created once when that class initializes.
 * Definitions without parameter keys use the plain ErrorDefinition and carry no values. 75007,
 * 75009 and 75010 use ErrorDefinition<string>, so their ToError takes one string that pairs with
 * the single key given. The type argument sorts each code into NotAuthorized, Concurrency or
 * Validation.
 */
using System.Linq;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 75xxx Errors are from subjects (and enrollment)
    public partial class ErrorDefinition
    {
        /// <summary>
        /// 75002 to 75006 are Concurrency. They report that the subject's state is not what the
        /// caller expected.
        /// </summary>
        public static class Subject
        {
            /// <summary>
            /// NotAuthorized, so a renaming attempt is treated as a permission refusal.
            /// </summary>
            public static readonly ErrorDefinition NameChangeNotAllowed = new ErrorDefinition
            (
                 errorCode: 75001,
                 name: "NameChangeNotAllowed",
                 type: ErrorType.NotAuthorized
            );

            /// <summary>
            /// Built with the non-generic ErrorDefinition, so no parameter key is declared and no
            /// value such as a subject or project id travels with this error.
            /// </summary>
            public static readonly ErrorDefinition SubjectNotInProject = new ErrorDefinition
            (
                errorCode: 75002,
                name: "SubjectNotInProject",
                type: ErrorType.Concurrency
            );

            /// <summary>
            /// Shares its type and shape with 75002, so only the code and the name tell the two
            /// apart to a caller checking the error.
            /// </summary>
            public static readonly ErrorDefinition SubjectAlreadyInProject = new ErrorDefinition
            (
                errorCode: 75003,
                name: "SubjectAlreadyInProject",
                type: ErrorType.Concurrency
            );

            /// <summary>
            /// The codes are fixed integers, so changing one changes the number that any consumer
            /// of this error sees.
            /// </summary>
            public static readonly ErrorDefinition SubjectNotEnrolled = new ErrorDefinition
            (
                 errorCode: 75004,
                 name: "SubjectNotEnrolled",
                 type: ErrorType.Concurrency
            );

            public static readonly ErrorDefinition SubjectEnrolledByExpression = new ErrorDefinition
            (
                errorCode: 75005,
                name: "SubjectEnrolledByExpression",
                type: ErrorType.Concurrency
            );

            /// <summary>
            /// This is the last of the Concurrency block, and 75007 onward goes back to Validation.
            /// </summary>
            public static readonly ErrorDefinition SubjectHasNotPassedScreening = new ErrorDefinition
            (
                errorCode: 75006,
                name: "SubjectHasNotPassedScreening",
                type: ErrorType.Concurrency
            );

            /// <summary>
            /// CodeList holds the stratification factor codes lacking data, as one string.
            /// </summary>
            public static readonly ErrorDefinition<string> StratificationFactorsWithNoData = new ErrorDefinition<string>
            (
                errorCode: 75007,
                name: "StratificationFactorsWithNoData",
                type: ErrorType.Validation,
                ErrorParameterKey.CodeList
            );

            /// <summary>
            /// Validation, unlike the Concurrency state checks above.
            /// </summary>
            public static readonly ErrorDefinition CannotRemoveFromProjectWhenHasData = new ErrorDefinition
            (
                errorCode: 75008,
                name: "CannotRemoveFromProjectWhenHasData",
                type: ErrorType.Validation
            );

            /// <summary>
            /// 75009 and 75010 carry the screening status the encounter calculated.
            /// </summary>
            public static readonly ErrorDefinition<string> ScreeningStatusChangedOnNonDeterminingEncounter = new ErrorDefinition<string>
            (
                errorCode: 75009,
                name: "ScreeningStatusChangedOnNonDeterminingEncounter",
                type: ErrorType.Validation,
                ErrorParameterKey.EnrollmentStatus
            );

            /// <summary>
            /// Takes the same single EnrollmentStatus key as 75009, so a caller passes the
            /// calculated status the same way for both.
            /// </summary>
            public static readonly ErrorDefinition<string> ScreeningStatusChangedWhenLaterEncounterExists = new ErrorDefinition<string>
            (
                errorCode: 75010,
                name: "ScreeningStatusChangedWhenLaterEncounterExists",
                type: ErrorType.Validation,
                ErrorParameterKey.EnrollmentStatus
            );
        }
    }
}
