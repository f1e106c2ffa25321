/*
 * Holds one function parameter's raw text against its definition, converts it on request and
 * checks it, naming the containing page code in any error it reports.
 */
using CymeVik.Common.Core;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Business.Portals
{
    public class PortalPageFunctionParameter
    {
        private readonly string _pageCode;

        public PortalPageFunctionParameterDefinition Definition { get; private set; }

        public string Value { get; set; }

        public PortalPageFunctionParameter(PortalPageFunctionParameterDefinition definition, string pageCode)
        {
            Definition = definition;
            _pageCode = pageCode;
        }

        public T GetValue<T>()
        {
            return TypeConvert.ChangeType<T>(Value);
        }

        /// <summary>
        /// An empty or null Value yields defaultValue without any conversion, so optional
        /// parameters can be read without a prior check.
        /// </summary>
        public T GetValue<T>(T defaultValue)
        {
            if(string.IsNullOrEmpty(Value))
            {
                return defaultValue;
            }
            return TypeConvert.ChangeType<T>(Value);
        }

        // Returns error
        public CymeVikError Validate(string functionName)
        {
            // Only the first problem is returned: a missing required value wins, and an empty
            // optional value passes without a type check.
            if (Definition.Required && string.IsNullOrEmpty(Value))
            {
                return ErrorDefinition.PortalPage.MissingParameter.ToError(_pageCode, functionName);
            }
            if (!string.IsNullOrEmpty(Value) && !TypeConvert.CanChangeType(Value, Definition.ParameterType))
            {
                return ErrorDefinition.PortalPage.InvalidParameterType.ToError(_pageCode, functionName, Value, Definition.ParameterType.Name);
            }
            return null;
        }
    }
}
