/*
 * Binds request values into models and properties, decrypting whitelisted fields before MVC's
 * default binding sees them. BindModel and BindProperty both reduce the name to a field name,
 * fetch the posted value and pass it to ProcessValue. A non-null result is used directly, and null
 * falls back to DefaultModelBinder. ProcessValue either converts the raw value (when
 * DoNotEncryptParametersAttribute is present) or goes through DecryptValueIfNecessary and
 * GetDecryptedValue. Those look up a salt in EncryptedValueWhiteList and decrypt only when the
 * EncryptParameters setting is on. Conversion failures are rethrown with the field name and value
 * in the message.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using NLog;
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Core.Mvc
{
    public class CymeVikModelBinder : DefaultModelBinder
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        #region Methods

        public override object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            string modelName = bindingContext.ModelName;
            // The full model name is used to read the value, but only the part after the first dot
            // is used for the whitelist and attribute lookups.
            string fieldName = GetFieldName(modelName);

            var value = bindingContext.ValueProvider.GetValue(modelName);
            object returnValue = ProcessValue(controllerContext, bindingContext, fieldName, value, bindingContext.ModelType);
            // A null result means no custom handling applied, including a value that decrypts to
            // empty, so default binding runs on the raw request value instead.
            if (returnValue != null)
            {
                return returnValue;
            }

            return base.BindModel(controllerContext, bindingContext);
        }

        protected override void BindProperty(ControllerContext controllerContext, ModelBindingContext bindingContext, PropertyDescriptor propertyDescriptor)
        {
            string fieldName = GetFieldName(propertyDescriptor.Name);

            // Unlike BindModel, the value is read by the property name alone, so a property Name
            // on a model bound as Order reads the key Name.
            var value = bindingContext.ValueProvider.GetValue(fieldName);
            object returnValue = ProcessValue(controllerContext, bindingContext, fieldName, value, propertyDescriptor.PropertyType);
            if (returnValue != null)
            {
                SetProperty(controllerContext, bindingContext, propertyDescriptor, returnValue);
                return;
            }

            // Failures in default binding are wrapped with the field name and the unconverted
            // RawValue, so the log shows which input failed.
            try
            {
                base.BindProperty(controllerContext, bindingContext, propertyDescriptor);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Exception binding field ({0}) with value ({1})", fieldName, (value == null) ? null : value.RawValue), ex);
            }
        }

        /// <summary>
        /// Returns null, leaving binding to the default binder, when there is no posted value or
        /// the field has no salt; only whitelisted fields are decrypted here.
        /// </summary>
        private static object DecryptValueIfNecessary(string fieldName, ValueProviderResult valueProviderResult, Type valueType)
        {
            if (valueProviderResult == null)
            {
                return null;
            }

            //See if we have a salt for the given field.
            string salt = EncryptedValueWhiteList.GetSalt(fieldName);
            if (!string.IsNullOrEmpty(salt))
            {
                //Get the posted value.
                string attemptedValue = valueProviderResult.AttemptedValue;

                //Decrypt it.
                return GetDecryptedValue(fieldName, salt, attemptedValue, valueType);
            }

            //We don't need to do anything.
            return null;
        }

        private static object GetDecryptedValue(string fieldName, string salt, string value, Type valueType)
        {
            string unencryptedValue = value;
            // With encryption switched off, the posted value is taken as plain text but still goes
            // through the same empty check and type conversion.
            if (ApplicationContext.CymeVikSettings.EncryptParameters)
            {
                unencryptedValue = EncryptionUtils.DecryptModelParameter(salt, value, null);
            }

            //Do we have a value after decrypting?
            if (string.IsNullOrEmpty(unencryptedValue))
            {
                return null;
            }

            Logger.Trace("Value Decrypted. {0}: {1}, {2}", fieldName, value, unencryptedValue);

            object convertedValue;
            // For example, decrypted text "42" bound to an int property becomes the int 42. Text
            // that cannot convert raises an exception naming the field, the encrypted value and
            // the type.
            if (valueType != typeof(string))
            {
                try
                {
                    convertedValue = TypeConvert.ChangeType(unencryptedValue, valueType);
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Exception trying to convert parameter ({0}) with value ({1}) to type ({2}))", fieldName, value, valueType), ex);
                }
            }
            else
            {
                //Model Binding only knows how to convert to strings. Any other type should be handled manually.
                return unencryptedValue;
            }

            return convertedValue;
        }

        /// <summary>
        /// Drops everything up to and including the first dot, so "Order.Address.City" becomes
        /// "Address.City" and "City" stays "City"; later dots are kept.
        /// </summary>
        private static string GetFieldName(string propertyName)
        {
            //Trim off any model name from the field name if present.
            string fieldName = propertyName;
            if (propertyName.Contains("."))
            {
                fieldName = propertyName.Substring(propertyName.IndexOf(".", StringComparison.Ordinal) + 1);
            }

            return fieldName;
        }

        private static object ProcessValue(ControllerContext controllerContext, ModelBindingContext bindingContext, string fieldName, ValueProviderResult valueProviderResult, Type valueType)
        {
            if (valueProviderResult == null)
            {
                return null;
            }

            //Set to false if the field or the model has been marked with DoNotEncryptParametersAttribute.
            bool processAsEncrypted = true;
            // GetProperty on the trimmed name finds only direct properties of the model type. A
            // name still holding a dot yields null, so only the model-level attribute can turn
            // encryption off for it.
            PropertyInfo property = bindingContext.ModelType.GetProperty(fieldName);
            if (property != null && property.GetCustomAttribute<DoNotEncryptParametersAttribute>(true) != null)
            {
                processAsEncrypted = false;
            }
            if (bindingContext.ModelType.GetCustomAttribute<DoNotEncryptParametersAttribute>() != null)
            {
                processAsEncrypted = false;
            }

            if (processAsEncrypted)
            {
                // For the portal exception this returns null, so the default binder handles the
                // field.
                if (!ShouldProcess(controllerContext, fieldName))
                {
                    return null;
                }

                return DecryptValueIfNecessary(fieldName, valueProviderResult, valueType);
            }

            //Get the posted value.
            string attemptedValue = valueProviderResult.AttemptedValue;

            // Fields opted out of encryption get the same conversion as decrypted values, so both
            // paths give typed results for non-string targets.
            object convertedValue;
            if (valueType != typeof(string))
            {
                try
                {
                    convertedValue = TypeConvert.ChangeType(attemptedValue, valueType);
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Exception trying to convert parameter ({0}) with value ({1}) to type ({2}))", fieldName, attemptedValue, valueType), ex);
                }
            }
            else
            {
                //Model Binding only knows how to convert to strings. Any other type should be handled manually.
                return attemptedValue;
            }

            return convertedValue;
        }

        /// <summary>
        /// Give the Portal Controller a shot at handling the parameter first.
        /// </summary>
        private static bool ShouldProcess(ControllerContext controllerContext, string fieldName)
        {
            // False only when the field is portalid in any letter case and the controller's
            // runtime type name is exactly CustomPortalController; PortalId on any other
            // controller still returns true.
            return fieldName.ToLower() != "portalid" || controllerContext.Controller.GetType().Name != "CustomPortalController";
        }

        #endregion
    }
}
