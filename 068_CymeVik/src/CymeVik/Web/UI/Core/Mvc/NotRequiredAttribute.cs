using System;

namespace CymeVik.Web.UI.Core.Mvc
{
    /// <summary>
    /// This is a class to be used an attribute, which overrides the "Required" attributes by the infrastructure/validation
    ///   - This has no effect for manual validation methods being invoked 
    ///   - ONLY works if it is on the SAME RECORD as the "Required" annotation
    /// </summary>
    public class NotRequiredAttribute : Attribute
    {
        /// <summary>
        /// Marker attribute with no members; its effect comes only from the validation code that
        /// checks for it.
        /// </summary>
        public NotRequiredAttribute()
        {
        }
    }
}
