/*
 * Defines the error definitions raised while importing a project, as static read-only fields of a
 * nested static class in the partial ErrorDefinition class. Each field fixes a numeric code, a
 * name string, an ErrorType and an ordered list of ErrorParameterKey values, and its generic type
 * arguments line up with those keys by position. A caller must therefore supply values in the same
 * order as the keys. Every definition here is of type Validation, and each name string matches its
 * field name, so a lookup by name and a reference to the field find the same error.
 */
using System.Linq;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 51xxx Errors are from project imports.
    public partial class ErrorDefinition
    {
        /// <summary>
        /// Codes are declared out of numeric order (51017, 51019 and 51018 sit among lower ones).
        /// The highest used is 51019.
        /// </summary>
        public static class ProjectImport
        {
            /// <summary>
            /// Entity name, parent entity name, then parent code: the counts differ under that
            /// parent.
            /// </summary>
            public static readonly ErrorDefinition<string, string, string> EntityCountDifferent = new ErrorDefinition<string, string, string>
            (
                errorCode: 51001,
                name: "EntityCountDifferent",
                type: ErrorType.Validation,
                ErrorParameterKey.EntityName,
                ErrorParameterKey.ParentEntityName,
                ErrorParameterKey.ParentCode
            );

            /// <summary>
            /// The name comes first and the code that is already taken second. EntityNotFound
            /// starts with the same Name and Code pair and then adds the parent's details, so a
            /// caller building both errors can pass the first two values the same way.
            /// </summary>
            public static readonly ErrorDefinition<string, string> CodeTaken = new ErrorDefinition<string, string>
            (
                errorCode: 51002,
                name: "CodeTaken",
                type: ErrorType.Validation,
                ErrorParameterKey.Name,
                ErrorParameterKey.Code
            );

            /// <summary>
            /// Carries a single username. UserAttributesDifferent (51018) also starts with the
            /// Username key, so the two user-mapping errors report the user in the same first
            /// position.
            /// </summary>
            public static readonly ErrorDefinition<string> MappedUsernameNotFound = new ErrorDefinition<string>
            (
                errorCode: 51017,
                name: "MappedUsernameNotFound",
                type: ErrorType.Validation,
                ErrorParameterKey.Username
            );

            /// <summary>
            /// Locates the missing entity by its own name and code, then by its parent.
            /// </summary>
            public static readonly ErrorDefinition<string, string, string, string> EntityNotFound = new ErrorDefinition<string, string, string, string>
            (
                errorCode: 51003,
                name: "EntityNotFound",
                type: ErrorType.Validation,
                ErrorParameterKey.Name,
                ErrorParameterKey.Code,
                ErrorParameterKey.ParentEntityName,
                ErrorParameterKey.ParentCode
            );

            /// <summary>
            /// Like every Interval code in this class, the first key is Name, identifying the
            /// interval. The second value is passed under PropertyName, naming the portal option
            /// that is missing.
            /// </summary>
            public static readonly ErrorDefinition<string, string> IntervalMissingPortalOption = new ErrorDefinition<string, string>
            (
                errorCode: 51004,
                name: "IntervalMissingPortalOption",
                type: ErrorType.Validation,
                ErrorParameterKey.Name,
                ErrorParameterKey.PropertyName
            );

            /// <summary>
            /// The only parameterless 51xxx code, because there is no name to report.
            /// </summary>
            public static readonly ErrorDefinition IntervalNameRequired = new ErrorDefinition
            (
                errorCode: 51005,
                name: "IntervalNameRequired",
                type : ErrorType.Validation
            );

            /// <summary>
            /// Names both intervals that overlap.
            /// </summary>
            public static readonly ErrorDefinition<string, string> IntervalOverlaps = new ErrorDefinition<string, string>
            (
                errorCode: 51006,
                name: "IntervalOverlaps",
                type: ErrorType.Validation,
                ErrorParameterKey.Name,
                ErrorParameterKey.OverlappingIntervalName
            );

            /// <summary>
            /// The second value is the variable group name that could not be resolved.
            /// TriggerUnknownVariableGroup (51014) reports the same kind of failure for triggers,
            /// but carries only the group name and no Name key.
            /// </summary>
            public static readonly ErrorDefinition<string, string> IntervalUnknownVariableGroup = new ErrorDefinition<string, string>
            (
                errorCode: 51007,
                name: "IntervalUnknownVariableGroup",
                type: ErrorType.Validation,
                ErrorParameterKey.Name,
                ErrorParameterKey.VariableGroupName
            );

            /// <summary>
            /// Carries only the interval's name, because there is no group value to report when
            /// none was given.
            /// </summary>
            public static readonly ErrorDefinition<string> IntervalVariableGroupRequired = new ErrorDefinition<string>
            (
                errorCode: 51008,
                name: "IntervalVariableGroupRequired",
                type: ErrorType.Validation,
                ErrorParameterKey.Name
            );

            /// <summary>
            /// 51009 and 51010 share a shape: group, code, then the rejected option.
            /// </summary>
            public static readonly ErrorDefinition<string, string, string> InvalidMissingValueOption = new ErrorDefinition<string, string, string>
            (
                errorCode: 51009,
                name: "InvalidMissingValueOption",
                type: ErrorType.Validation,
                ErrorParameterKey.VariableGroupName,
                ErrorParameterKey.Code,
                ErrorParameterKey.Option
            );

            /// <summary>
            /// The keys and types are identical to InvalidMissingValueOption (51009), so only the
            /// code and name tell the two apart. Passing a value to the wrong one would give a
            /// correctly shaped but mislabelled error.
            /// </summary>
            public static readonly ErrorDefinition<string, string, string> InvalidPickListElementOption = new ErrorDefinition<string, string, string>
            (
                errorCode: 51010,
                name: "InvalidPickListElementOption",
                type: ErrorType.Validation,
                ErrorParameterKey.VariableGroupName,
                ErrorParameterKey.Code,
                ErrorParameterKey.Option
            );

            /// <summary>
            /// SystemName comes before Name here, the reverse of the Name-first order used by most
            /// other codes in this class, so the two string arguments are easy to swap.
            /// </summary>
            public static readonly ErrorDefinition<string, string> MultipleMedicationClassesWithTheSameName = new ErrorDefinition<string, string>
            (
                errorCode: 51011,
                name: "MultipleMedicationClassesWithTheSameName",
                type: ErrorType.Validation,
                ErrorParameterKey.SystemName,
                ErrorParameterKey.Name
            );

            /// <summary>
            /// Carries only the file name; the individual errors are reported through other codes.
            /// </summary>
            public static readonly ErrorDefinition<string> ProjectHadErrors = new ErrorDefinition<string>
            (
                errorCode: 51019,
                name: "ProjectHadErrors",
                type: ErrorType.Validation,
                ErrorParameterKey.FileName
            );

            /// <summary>
            /// 51012 covers the condition variable, while 51013 covers the variable the trigger
            /// acts on.
            /// </summary>
            public static readonly ErrorDefinition<string, string> TriggerInvalidConditionVariableCode = new ErrorDefinition<string, string>
            (
                errorCode: 51012,
                name: "TriggerInvalidConditionVariableCode",
                type: ErrorType.Validation,
                ErrorParameterKey.VariableGroupName,
                ErrorParameterKey.Code
            );

            /// <summary>
            /// The keys and types are the same as TriggerInvalidConditionVariableCode (51012): the
            /// group name first, then the variable code. Only the code and name separate the two
            /// cases.
            /// </summary>
            public static readonly ErrorDefinition<string, string> TriggerInvalidVariableCode = new ErrorDefinition<string, string>
            (
                errorCode: 51013,
                name: "TriggerInvalidVariableCode",
                type: ErrorType.Validation,
                ErrorParameterKey.VariableGroupName,
                ErrorParameterKey.Code
            );

            /// <summary>
            /// One key only, the group name, since no variable code can be checked once the group
            /// itself is unknown.
            /// </summary>
            public static readonly ErrorDefinition<string> TriggerUnknownVariableGroup = new ErrorDefinition<string>
            (
                errorCode: 51014,
                name: "TriggerUnknownVariableGroup",
                type: ErrorType.Validation,
                ErrorParameterKey.VariableGroupName
            );

            /// <summary>
            /// The username comes first, then the property whose value differs.
            /// UniversalDataDifferent has a similar shape, but identifies its item by EntityName
            /// and Code rather than by a username.
            /// </summary>
            public static readonly ErrorDefinition<string, string> UserAttributesDifferent = new ErrorDefinition<string, string>
            (
                errorCode: 51018,
                name: "UserAttributesDifferent",
                type: ErrorType.Validation,
                ErrorParameterKey.Username,
                ErrorParameterKey.PropertyName
            );

            /// <summary>
            /// Entity name, code, then the property whose value differs.
            /// </summary>
            public static readonly ErrorDefinition<string, string, string> UniversalDataDifferent = new ErrorDefinition<string, string, string>
            (
                errorCode: 51015,
                name: "UniversalDataDifferent",
                type: ErrorType.Validation,
                ErrorParameterKey.EntityName,
                ErrorParameterKey.Code,
                ErrorParameterKey.PropertyName
            );

            /// <summary>
            /// Carries only the variable code, with no group name, unlike the trigger errors, which
            /// pair Code with VariableGroupName.
            /// </summary>
            public static readonly ErrorDefinition<string> VariableNotFound = new ErrorDefinition<string>
            (
                errorCode: 51016,
                name: "VariableNotFound",
                type: ErrorType.Validation,
                ErrorParameterKey.Code
            );

            /// <summary>
            /// The customer already has a death date variable; the code is that variable's.
            /// </summary>
            public static readonly ErrorDefinition<string> DeathDateAlreadyExists = new ErrorDefinition<string>
            (
                errorCode: 51020,
                name: "DeathDateAlreadyExists",
                type: ErrorType.Validation,
                ErrorParameterKey.Code
            );
        }
    }
}
