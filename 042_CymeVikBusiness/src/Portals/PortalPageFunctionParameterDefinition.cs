/*
 * Describes one parameter that a portal page function accepts: its name, CLR type, whether it is
 * required, whether it refers to another page, and the value used when it is absent.
 */
namespace CymeVik.Business.Portals
{
    using System;

    public class PortalPageFunctionParameterDefinition
    {
        /// <summary>
        /// Create&lt;int&gt;(name) gives ParameterType typeof(int), Required true, IsPageReference
        /// false and DefaultValue null, because of the optional argument defaults; the arguments
        /// pass to the constructor in the same order.
        /// </summary>
        public static PortalPageFunctionParameterDefinition Create<T>(
            PortalPageFunctionParameterName name,
            bool isPageReference = false,
            bool required = true,
            object defaultValue = null)
        {
            return new PortalPageFunctionParameterDefinition(name, typeof(T), isPageReference, required, defaultValue);
        }

        public PortalPageFunctionParameterName Name { get; set; }

        public object DefaultValue { get; set; }

        public Type ParameterType { get; set; }

        public bool Required { get; set; }

        public bool IsPageReference { get; set; }

        public PortalPageFunctionParameterDefinition(PortalPageFunctionParameterName name, Type parameterType, bool isPageReference, bool required, object defaultValue)
        {
            DefaultValue = defaultValue;
            Name = name;
            ParameterType = parameterType;
            Required = required;
            IsPageReference = isPageReference;
        }
    }
}
