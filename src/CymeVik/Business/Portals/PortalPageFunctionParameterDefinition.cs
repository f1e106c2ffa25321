/*
 * Describes one parameter slot of a function: its name, expected type, whether it is required and
 * whether its value names a page, the flag the page name fixer filters on.
 */
using System;

namespace CymeVik.Business.Portals
{
    public class PortalPageFunctionParameterDefinition
    {
        public PortalPageFunctionParameterName Name { get; set; }

        public object DefaultValue { get; set; }

        public Type ParameterType { get; set; }

        public bool Required { get; set; }

        public bool IsPageReference { get; set; }

        /// <summary>
        /// The type comes from T, and the defaults are required and not a page reference;
        /// Create&lt;string&gt;(PageCode, true) gives a required page reference.
        /// </summary>
        public static PortalPageFunctionParameterDefinition Create<T>(PortalPageFunctionParameterName name, bool isPageReference = false, bool required = true, object defaultValue = null)
        {
            return new PortalPageFunctionParameterDefinition(name, typeof(T), isPageReference, required, defaultValue);
        }

        public PortalPageFunctionParameterDefinition(PortalPageFunctionParameterName name, Type parameterType, bool isPageReference,bool required, object defaultValue)
        {
            DefaultValue = defaultValue;
            Name = name;
            ParameterType = parameterType;
            Required = required;
            IsPageReference = isPageReference;
        }
    }
}
