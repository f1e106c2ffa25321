/*
 * Declares one 50xxx project error, 50001, a Validation definition that carries an int under the
 * Feature key, built once with the nested Project class.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    public partial class ErrorDefinition
    {
        public static class Project
        {
            public static readonly ErrorDefinition<int> ProjectNotConfiguredForFeature = new ErrorDefinition<int>
            (
                errorCode: 50001,
                name: "ProjectNotConfiguredForFeature",
                type: ErrorType.Validation,
                ErrorParameterKey.Feature
            );
        }
    }
}
