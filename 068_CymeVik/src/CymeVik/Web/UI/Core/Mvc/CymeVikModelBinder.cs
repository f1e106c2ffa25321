/*
 * Extends the MVC default model binder so that whitelisted request parameters are decrypted and
 * converted before normal binding. BindModel and BindProperty both strip the name prefix and pass
 * the value to ProcessValue. ProcessValue takes the raw value for members marked
 * DoNotEncryptParameters, skips portalId on the custom portal controller, and otherwise decrypts
 * fields that EncryptedValueWhiteList gives a salt. A null result from ProcessValue means the
 * value was not handled, and the default binder then binds it as usual. Conversion failures are
 * rethrown with the field name and value in the message.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Web.Mvc;
using NLog;
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Encryption;

namespace CymeVik.Web.UI.Core.Mvc
{
    public class CymeVikModelBinder : DefaultModelBinder
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public override object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            // The full model name is used to look up the value, while the stripped name selects
            // the property and salt.
            string name = bindingContext.ModelName;
            string fieldName = GetFieldName(name);
            ValueProviderResult value = bindingContext.ValueProvider.GetValue(name);
            var returnValue = ProcessValue(controllerContext, bindingContext, fieldName, value, bindingContext.ModelType);

            if (returnValue != null)
            {
                return returnValue;
            }

            // A null result covers missing values, non-whitelisted fields and empty decrypted
            // text; all of these fall back to default binding.
            return base.BindModel(controllerContext, bindingContext);
        }

        protected override void BindProperty(ControllerContext controllerContext, ModelBindingContext bindingContext, PropertyDescriptor propertyDescriptor)
        {
            string fieldName = GetFieldName(propertyDescriptor.Name);
            // Properties are looked up by their stripped name, not with the model prefix.
            ValueProviderResult value = bindingContext.ValueProvider.GetValue(fieldName);
            var returnValue = ProcessValue(controllerContext, bindingContext, fieldName, value, propertyDescriptor.PropertyType);

            if (returnValue != null)
            {
                this.SetProperty(controllerContext, bindingContext, propertyDescriptor, returnValue);
            }
            else
            {
                try
                {
                    base.BindProperty(controllerContext, bindingContext, propertyDescriptor);
                }
                catch (Exception e)
                {
                    // The wrapped exception keeps the original as inner exception and adds the
                    // field name and raw value, or null when no value was posted.
                    var message = string.Format("Exception binding field ({0}) with value ({1})", (fieldName), (value == null ? null : value.RawValue));
                    throw new Exception(message, e);
                }
            }
        }

        private static object DecryptValueIfNecessary(string fieldName, ValueProviderResult valueProviderResult, Type valueType)
        {
            if (valueProviderResult == null)
            {
                return null;
            }

            // Only field names that the whitelist gives a non-empty salt are decrypted; for the
            // rest null is returned, which sends them to the default binder.
            string salt = EncryptedValueWhiteList.GetSalt(fieldName);
            if (!string.IsNullOrEmpty(salt))
            {
                string decryptedStr = valueProviderResult.AttemptedValue;
                return GetDecryptedValue(fieldName, salt, decryptedStr, valueType);
            }

            return null;
        }

        private static object GetDecryptedValue(string fieldName, string salt, string value, Type valueType)
        {
            string decryptedStr = value;

            // With parameter encryption switched off, the posted text is used as if it were
            // already decrypted.
            if (ApplicationContext.CymeVikSettings.EncryptParameters)
            {
                decryptedStr = EncryptionUtils.DecryptModelParameter(salt, value);
            }

            // Empty text after decryption gives null, so the default binder handles the field.
            if (string.IsNullOrEmpty(decryptedStr))
            {
                return null;
            }

            Logger.Trace("Value Decrypted. {0}: {1}, {2}", fieldName, value, decryptedStr);

            if (valueType != typeof(string))
            {
                try
                {
                    // Non-string targets are converted from the decrypted text; a failed
                    // conversion is rethrown with the field, the original value and the target
                    // type.
                    return TypeConvert.ChangeType(decryptedStr, valueType);
                }
                catch (Exception ex)
                {
                    var message = string.Format("Exception trying to convert parameter ({0}) with value ({1}) to type ({2}))", (fieldName),
                                                (value), (valueType));
                    throw new Exception(message, ex);
                }
            }

            return decryptedStr;
        }

        /// <summary>
        /// Drops everything up to and including the first dot: "Model.SubjectId" becomes
        /// "SubjectId", and "a.b.c" becomes "b.c".
        /// </summary>
        private static string GetFieldName(string propertyName)
        {
            string fieldName = propertyName;
            if (propertyName.Contains("."))
            {
                fieldName = propertyName.Substring(propertyName.IndexOf(".") + 1);
            }
            return fieldName;
        }


        private static object ProcessValue(ControllerContext controllerContext, ModelBindingContext bindingContext, string fieldName, ValueProviderResult valueProviderResult, Type valueType)
        {
            if (valueProviderResult == null)
            {
                return null;
            }

            // The opt-out holds if either the matching property or the model type itself carries
            // DoNotEncryptParameters.
            var prop = bindingContext.ModelType.GetProperty(fieldName);
            bool dontEncrypt = prop != null && prop.GetCustomAttribute<DoNotEncryptParametersAttribute>(true) != null;
            dontEncrypt = dontEncrypt || bindingContext.ModelType.GetCustomAttribute<DoNotEncryptParametersAttribute>() != null;

            if (dontEncrypt)
            {
                // Opted-out values are taken as posted and never decrypted, even when encryption
                // is on.
                string value = valueProviderResult.AttemptedValue;
                if (valueType != typeof(string))
                {
                    try
                    {
                        return TypeConvert.ChangeType(value, valueType);
                    }
                    catch (Exception ex)
                    {
                        var message = string.Format("Exception trying to convert parameter ({0}) with value ({1}) to type ({2}))", (fieldName),
                                                    (value), (valueType));
                        throw new Exception(message, ex);
                    }
                }
                return value;
            }
            else if (!ShouldProcess(controllerContext, fieldName))
            {
                return null;
            }
            else
            {
                var returnValue = DecryptValueIfNecessary(fieldName, valueProviderResult, valueType);
                return returnValue;
            }
        }

        private static bool ShouldProcess(ControllerContext controllerContext, string fieldName)
        {
            // Only the pair of a portalid field (any letter case) and a controller class named
            // CustomPortalController is skipped.
            return fieldName.ToLower() != "portalid" || controllerContext.Controller.GetType().Name != "CustomPortalController";
        }
    }
}
