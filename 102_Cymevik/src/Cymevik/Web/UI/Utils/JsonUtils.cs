/*
 * Converts objects to and from JSON in two ways. JsonUtils wraps Json.NET, with camel-case
 * property names and indentation each switched on by default. JsonUtilsOld serializes through
 * JavaScriptSerializer with an EncryptedValueJavaScriptConverter registered, and CreateJsonNew is
 * a Json.NET variant that adds an encrypted-value converter and writes enums as names. Each call
 * builds its own settings or serializer, so calls share no state.
 */
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using CymeVik.Web.UI.Core.Mvc;

namespace CymeVik.Web.UI.Utils
{
    public static class JsonUtils
    {
        public static T FromJson<T>(string value, bool camelCase = true)
        {
            var settings = new JsonSerializerSettings();

            if (camelCase)
            {
                // The resolver turns property names such as FirstName into firstName when written.
                settings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            }

            return JsonConvert.DeserializeObject<T>(value, settings);
        }

        /// <summary>
        /// With both flags left at true, the result is camel-cased and spread over indented lines;
        /// pass indent false for a single-line string.
        /// </summary>
        public static string ToJson(object value, bool indent = true, bool camelCase = true)
        {
            var settings = new JsonSerializerSettings();

            if (camelCase)
            {
                settings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            }

            if (indent)
            {
                settings.Formatting = Formatting.Indented;
            }

            return JsonConvert.SerializeObject(value, settings);
        }
    }

    public static class JsonUtilsOld
    {
        public static string CreateJson(object obj)
        {
            return GetJavaScriptSerializer().Serialize(obj);
        }

        public static T FromJson<T>(string json)
        {
            return (T)GetJavaScriptSerializer().Deserialize(json, typeof(T));
        }

        public static object FromJson(string json)
        {
            return GetJavaScriptSerializer().DeserializeObject(json);
        }

        /// <summary>
        /// Builds a new serializer on each call and registers the encrypted-value converter on it,
        /// so CreateJson and both FromJson overloads apply it.
        /// </summary>
        private static JavaScriptSerializer GetJavaScriptSerializer()
        {
            var serializer = new JavaScriptSerializer();
            serializer.RegisterConverters(new EncryptedValueJavaScriptConverter[] { new EncryptedValueJavaScriptConverter() });
            return serializer;
        }

        public static string CreateJsonNew(object value)
        {
            var settings = new JsonSerializerSettings();
            settings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            settings.Formatting = Formatting.Indented;
            settings.Converters.Add(new EncryptedValueJsonConverter());
            // StringEnumConverter writes enum values by member name instead of their number.
            settings.Converters.Add(new StringEnumConverter());

            return JsonConvert.SerializeObject(value, settings);
        }
    }
}
