/*
 * Validates an object against PropertyMetadata held in public fields of the subclass. Each public
 * instance field and property of the object is paired, by name, with a subclass field of the same
 * name. Members with no matching field are skipped. ThrowExceptionIfInvalid raises a
 * WebApiException carrying every error found.
 */
using System.Collections.Generic;
using System.Reflection;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Common.Core.Entities
{
    public class MetadataBase<T>
    {
        public void ThrowExceptionIfInvalid(T businessObject)
        {
            var errors = Validate(businessObject);
            if (errors.Count > 0)
            {
                throw new WebApiException(errors);
            }
        }

        public IList<CymeVikError> Validate(T businessObject)
        {
            // GetType gives the runtime subclass, whose public fields hold the metadata.
            var thisType = GetType();
            var errors = new List<CymeVikError>();
            foreach (var field in businessObject.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var fieldInfo = thisType.GetField(field.Name);
                if (fieldInfo != null)
                {
                    // The matching field must hold a PropertyMetadata; another type makes the cast
                    // throw, and a null value fails at pm.Validate.
                    var pm = (PropertyMetadata)fieldInfo.GetValue(this);
                    errors.AddRange(pm.Validate(field.GetValue(businessObject)));
                }
            }
            foreach (var prop in businessObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var fieldInfo = thisType.GetField(prop.Name);
                if (fieldInfo != null)
                {
                    var pm = (PropertyMetadata)fieldInfo.GetValue(this);
                    errors.AddRange(pm.Validate(prop.GetValue(businessObject)));
                }
            }
            return errors;
        }
    }
}
