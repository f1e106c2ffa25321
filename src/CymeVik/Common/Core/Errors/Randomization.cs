/*
 * Holds two 53xxx randomization errors, 53001 and 53002, on a nested Randomization class. Both are
 * Validation and take no parameters, so each key array is empty and the code alone carries the
 * meaning.
 */
using System.Linq;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 53xxx are from randomization.
    public partial class ErrorDefinition
    {
        public static class Randomization
        {
            public static readonly ErrorDefinition MustHaveAtLeastTwoTreatmentGroups = new ErrorDefinition
            (
                errorCode: 53001,
                name: "MustHaveAtLeastTwoTreatmentGroups",
                type: ErrorType.Validation
            );

            public static readonly ErrorDefinition NotConfigured = new ErrorDefinition
            (
                errorCode: 53002,
                name: "NotConfigured",
                type: ErrorType.Validation
            );
        }
    }
}
