/*
 * Gathers the 15xxx entity validation errors on a nested Entity class of the partial
 * ErrorDefinition; all seventeen are of type Validation and are built once by the class's static
 * initializers. They fall in two families: 15001 and 15004 to 15010 name an ErrorDetailEntity, the
 * field and usually its value, then two ErrorDetailEntity ancestors, while 15011 onward carry
 * plain strings or an int without that context. In every definition the type arguments follow the
 * parameter keys in number and order, so the key list is the guide to what each argument means.
 */
using CymeVik.Common.Core.Enums;
using System.Linq;

namespace CymeVik.Common.Core.Errors
{
    // 15xxx Errors are from entities.
    public partial class ErrorDefinition
    {
        public static class Entity
        {
            /// <summary>
            /// Six values: entity, field name, the field's value, the offending characters as one
            /// string, then the two ancestors. For a field holding "a#b", the value passed is "a#b"
            /// and the characters string would hold "#".
            /// </summary>
            public static readonly ErrorDefinition<ErrorDetailEntity, string, string, string, ErrorDetailEntity, ErrorDetailEntity> InvalidCharacters = new ErrorDefinition<ErrorDetailEntity, string, string, string, ErrorDetailEntity, ErrorDetailEntity>
            (
                errorCode: 15001,
                name: "InvalidCharacters",
                type: ErrorType.Validation,
                ErrorParameterKey.Entity,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.FieldValue,
                ErrorParameterKey.InvalidCharacters,
                ErrorParameterKey.Ancestor1,
                ErrorParameterKey.Ancestor2
            );

            /// <summary>
            /// Same five-value shape as 15005, 15009 and 15010: entity, field name, value, two
            /// ancestors. The value travels as a string whatever the field holds, so a number or
            /// date is formatted by the caller.
            /// </summary>
            public static readonly ErrorDefinition<ErrorDetailEntity, string, string, ErrorDetailEntity, ErrorDetailEntity> InvalidValue = new ErrorDefinition<ErrorDetailEntity, string, string, ErrorDetailEntity, ErrorDetailEntity>
            (
                errorCode: 15004,
                name: "InvalidValue",
                type: ErrorType.Validation,
                ErrorParameterKey.Entity,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.FieldValue,
                ErrorParameterKey.Ancestor1,
                ErrorParameterKey.Ancestor2
            );

            /// <summary>
            /// Because 15004, 15005, 15009 and 15010 carry identical parameters, only the code and
            /// the name distinguish them when the parameters are read.
            /// </summary>
            public static readonly ErrorDefinition<ErrorDetailEntity, string, string, ErrorDetailEntity, ErrorDetailEntity> IsVar = new ErrorDefinition<ErrorDetailEntity, string, string, ErrorDetailEntity, ErrorDetailEntity>
            (
                errorCode: 15005,
                name: "CodeIsVar",
                type: ErrorType.Validation,
                ErrorParameterKey.Entity,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.FieldValue,
                ErrorParameterKey.Ancestor1,
                ErrorParameterKey.Ancestor2
            );

            /// <summary>
            /// The only entity-context definition without FieldValue: four values, the entity, the
            /// field name and the two ancestors.
            /// </summary>
            public static readonly ErrorDefinition<ErrorDetailEntity, string, ErrorDetailEntity, ErrorDetailEntity> Required = new ErrorDefinition<ErrorDetailEntity, string, ErrorDetailEntity, ErrorDetailEntity>
            (
                errorCode: 15006,
                name: "Required",
                type: ErrorType.Validation,
                ErrorParameterKey.Entity,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.Ancestor1,
                ErrorParameterKey.Ancestor2
            );

            /// <summary>
            /// Carries the limit as an int in fourth place, between the value and the ancestors;
            /// for a 300-character value against a limit of 255, pass 255, not the value's length.
            /// </summary>
            public static readonly ErrorDefinition<ErrorDetailEntity, string, string, int, ErrorDetailEntity, ErrorDetailEntity> MaxLengthExceeded = new ErrorDefinition<ErrorDetailEntity, string, string, int, ErrorDetailEntity, ErrorDetailEntity>
            (
                errorCode: 15007,
                name: "MaxLengthExceeded",
                type: ErrorType.Validation,
                ErrorParameterKey.Entity,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.FieldValue,
                ErrorParameterKey.MaxLength,
                ErrorParameterKey.Ancestor1,
                ErrorParameterKey.Ancestor2
            );

            /// <summary>
            /// Adds ConflictingEntityName as a string after the value, so the entity that already
            /// holds the value is named as text, not as an ErrorDetailEntity like the first and
            /// ancestor values.
            /// </summary>
            public static readonly ErrorDefinition<ErrorDetailEntity, string, string, string, ErrorDetailEntity, ErrorDetailEntity> NotUnique = new ErrorDefinition<ErrorDetailEntity, string, string, string, ErrorDetailEntity, ErrorDetailEntity>
            (
                errorCode: 15008,
                name: "NotUnique",
                type: ErrorType.Validation,
                ErrorParameterKey.Entity,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.FieldValue,
                ErrorParameterKey.ConflictingEntityName,
                ErrorParameterKey.Ancestor1,
                ErrorParameterKey.Ancestor2
            );

            public static readonly ErrorDefinition<ErrorDetailEntity, string, string, ErrorDetailEntity, ErrorDetailEntity> StartsWithNumber = new ErrorDefinition<ErrorDetailEntity, string, string, ErrorDetailEntity, ErrorDetailEntity>
            (
                errorCode: 15009,
                name: "StartsWithNumber",
                type: ErrorType.Validation,
                ErrorParameterKey.Entity,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.FieldValue,
                ErrorParameterKey.Ancestor1,
                ErrorParameterKey.Ancestor2
            );

            public static readonly ErrorDefinition<ErrorDetailEntity, string, string, ErrorDetailEntity, ErrorDetailEntity> StartsWithUnderscore = new ErrorDefinition<ErrorDetailEntity, string, string, ErrorDetailEntity, ErrorDetailEntity>
            (
                errorCode: 15010,
                name: "StartsWithUnderscore",
                type: ErrorType.Validation,
                ErrorParameterKey.Entity,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.FieldValue,
                ErrorParameterKey.Ancestor1,
                ErrorParameterKey.Ancestor2
            );

            /// <summary>
            /// From 15011 on the definitions drop entity and ancestor context; this one carries
            /// only the field name as a string.
            /// </summary>
            public static readonly ErrorDefinition<string> RequiredFieldWithNoValue = new ErrorDefinition<string>
            (
                errorCode: 15011,
                name: "RequiredFieldWithNoValue",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName
            );

            /// <summary>
            /// The context-free counterpart of 15007: field name, value and the int limit, with no
            /// entity or ancestors.
            /// </summary>
            public static readonly ErrorDefinition<string, string, int> ValueExceedsMaxLength = new ErrorDefinition<string, string, int>
            (
                errorCode: 15012,
                name: "ValueExceedsMaxLength",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.FieldValue,
                ErrorParameterKey.MaxLength
            );


            /// <summary>
            /// Here the Entity key carries an int, not an ErrorDetailEntity as in 15001 to 15010,
            /// so code that reads the Entity parameter cannot assume one type for it.
            /// </summary>
            public static readonly ErrorDefinition<int> CannotDeleteHasData = new ErrorDefinition<int>
            (
                errorCode: 15013,
                name: "CannotDeleteHasData",
                type: ErrorType.Validation,
                ErrorParameterKey.Entity
            );

            /// <summary>
            /// 15014 to 15019 carry the variable's code as FieldName, without entity or ancestors.
            /// Type names the variable type the value does not fit.
            /// </summary>
            public static readonly ErrorDefinition<string, string, string> InvalidDataType = new ErrorDefinition<string, string, string>
            (
                errorCode: 15014,
                name: "InvalidDataType",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.FieldValue,
                ErrorParameterKey.Type
            );

            /// <summary>
            /// Two strings, the field name and the value that matched no picklist entry, in that
            /// order.
            /// </summary>
            public static readonly ErrorDefinition<string, string> NoMatchingPicklistValue = new ErrorDefinition<string, string>
            (
                errorCode: 15015,
                name: "NoMatchingPicklistValue",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.FieldValue
            );

            /// <summary>
            /// The message says what is missing, for example the values that were given.
            /// </summary>
            public static readonly ErrorDefinition<string, string> RequiredDataMissing = new ErrorDefinition<string, string>
            (
                errorCode: 15016,
                name: "RequiredDataMissing",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.ErrorMessage
            );

            /// <summary>
            /// Carries only the field name, not the value that held the spaces.
            /// </summary>
            public static readonly ErrorDefinition<string> SpacesNotAllowed = new ErrorDefinition<string>
            (
                errorCode: 15017,
                name: "SpacesNotAllowed",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName
            );

            /// <summary>
            /// The value and the bound are display text (dates without the time).
            /// </summary>
            public static readonly ErrorDefinition<string, string, string> ValueGreaterThanMax = new ErrorDefinition<string, string, string>
            (
                errorCode: 15018,
                name: "ValueGreaterThanMax",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.FieldValue,
                ErrorParameterKey.MaxValue
            );

            /// <summary>
            /// Mirror of ValueGreaterThanMax with MinValue in third place; both the value and the
            /// bound are passed as strings, so the caller chooses their text form.
            /// </summary>
            public static readonly ErrorDefinition<string, string, string> ValueLessThanMin = new ErrorDefinition<string, string, string>
            (
                errorCode: 15019,
                name: "ValueLessThanMin",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.FieldValue,
                ErrorParameterKey.MinValue
            );
        }
    }
}
