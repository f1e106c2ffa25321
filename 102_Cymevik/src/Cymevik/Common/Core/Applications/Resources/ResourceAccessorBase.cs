/*
 * Holds one global resource class key and reads named string entries from it through HttpContext,
 * formatting them when parameters are given.
 */
namespace CymeVik.Common.Core.Applications.Resources
{
    using System.Web;

    public class ResourceAccessorBase
    {
        private readonly string _classKey;

        protected ResourceAccessorBase(string classKey)
        {
            _classKey = classKey;
        }

        protected string GetResourceString(string resourceName, bool allowEmptyValues = false, params object[] parameters)
        {
            return GetResourceStringFromClass(_classKey, resourceName, allowEmptyValues, parameters);
        }
        
        private string GetResourceStringFromClass(string classKey, 
            string resourceName, bool allowEmptyValues = false, params object[] parameters)
        {
            // The cast throws InvalidCastException if the entry exists but is not a string.
            var value = (string)HttpContext.GetGlobalResourceObject(classKey, resourceName);

            // A missing or empty entry becomes text such as "RESOURCE NOT DEFINED:
            // Page.Save__Text" unless empties are allowed, in which case null or empty is
            // returned.
            if (!allowEmptyValues && string.IsNullOrEmpty(value))
            {
                return string.Format("RESOURCE NOT DEFINED: {0}", classKey + "." + resourceName);
            }
            // Empty values skip formatting, so any parameters passed for them are ignored.
            if (!string.IsNullOrEmpty(value) && parameters.Length > 0)
            {
                value = string.Format(value, parameters);
            }

            return value;
        }
    }
}
