using System.Linq;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 18xxx Errors are from encounters.
    public partial class ErrorDefinition
    {
        /// <summary>
        /// 18xxx codes are for encounters.
        /// </summary>
        public static class Encounter
        {
            /// <summary>
            /// The reason says which rule for anonymous encounters was broken.
            /// </summary>
            public static readonly ErrorDefinition<string> CannotCreateAnonymousEncounter = new ErrorDefinition<string>
            (
                errorCode: 18001,
                name: "CannotCreateAnonymousEncounter",
                type: ErrorType.Validation,
                ErrorParameterKey.Reason
            );

            /// <summary>
            /// The interval name and the (short) date of the encounter the new date overlaps.
            /// </summary>
            public static readonly ErrorDefinition<string, string> EncounterDateChangeCausesRevisionConflict = new ErrorDefinition<string, string>
            (
                errorCode: 18002,
                name: "EncounterDateChangeCausesRevisionConflict",
                type: ErrorType.Validation,
                ErrorParameterKey.OverlappingIntervalName,
                ErrorParameterKey.OverlappingEncounterDate
            );
        }
    }
}
