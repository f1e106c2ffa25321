/*
 * Json.NET converter that writes objects of the GlobalTypes list as a dictionary of their public
 * readable properties, encrypting whitelisted values in the same way as
 * EncryptedValueJavaScriptConverter but without a seed.
 */
using System;
using Newtonsoft.Json;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Encryption;

namespace CymeVik.Web.UI.Core.Mvc
{
    public class EncryptedValueJsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object obj, JsonSerializer serializer)
        {
            Type type = obj.GetType();
            var dictionary = new System.Collections.Generic.Dictionary<string, object>();
            var props = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

            foreach (var prop in props)
            {
                if (!prop.CanRead)
                {
                    continue;
                }

                object value = prop.GetValue(obj, null);
                string salt = EncryptedValueWhiteList.GetSalt(prop.Name);

                if (ApplicationContext.CymeVikSettings.EncryptParameters && value != null && !string.IsNullOrEmpty(salt))
                {
                    // No seed is passed here, unlike the JavaScriptSerializer converter, which
                    // encrypts with its Seed.
                    value = EncryptionUtils.EncryptModelParameter(salt, value.ToString());
                }

                dictionary.Add(prop.Name, value);
            }

            // Serializing the dictionary instead of the object keeps the serializer from calling
            // this converter again for the same object.
            serializer.Serialize(writer, dictionary);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
                                        JsonSerializer serializer)
        {
            return null;
        }

        public override bool CanConvert(Type objectType)
        {
            // Matches exact types only, so a subclass of a listed type is not handled.
            return EncryptedValueJavaScriptConverter.GlobalTypes.Contains(objectType);
        }
    }
}
