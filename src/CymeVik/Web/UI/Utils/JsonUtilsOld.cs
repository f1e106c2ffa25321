/*
 * Offers JSON conversion through JavaScriptSerializer with EncryptedValueJavaScriptConverter
 * registered. CreateJsonNew instead uses Newtonsoft.Json with a matching
 * EncryptedValueJsonConverter.
 */
namespace CymeVik.Web.UI.Utils
{
    using System.Web.Script.Serialization;
    using StringUtils = CymeVik.Common.Core.Utils.StringUtils;
	using CymeVik.Web.UI.Core.Mvc;

	public static class JsonUtilsOld
	{
		public static string CreateJson(object obj)
		{
            JavaScriptSerializer serializer = GetJavaScriptSerializer();

            return serializer.Serialize(obj);
		}

        public static T FromJson<T>(string json)
        {
            JavaScriptSerializer javaScriptSerializer = GetJavaScriptSerializer();
            return (T) javaScriptSerializer.Deserialize(json, typeof (T));
        }

        /// <summary>
        /// Without a target type the result takes the serializer's generic form, such as a
        /// Dictionary&lt;string, object&gt; for a JSON object or an object[] for an array.
        /// </summary>
        public static object FromJson(string json)
        {
            JavaScriptSerializer javaScriptSerializer = GetJavaScriptSerializer();
            return javaScriptSerializer.DeserializeObject(json);
        }

        /// <summary>
        /// A new serializer with the converter registered is built for every call.
        /// </summary>
        private static JavaScriptSerializer GetJavaScriptSerializer()
        {
            var serializer = new JavaScriptSerializer();
            serializer.RegisterConverters(new[] { new EncryptedValueJavaScriptConverter() });
            return serializer;
        }

        public static string CreateJsonNew(object value)
        {
            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver(),
                Formatting = Newtonsoft.Json.Formatting.Indented
            };

            settings.Converters.Add(new EncryptedValueJsonConverter());
            // StringEnumConverter writes enum values by name instead of by number, and the output
            // is also camel-cased and indented.
            settings.Converters.Add(new Newtonsoft.Json.Converters.StringEnumConverter());

            return Newtonsoft.Json.JsonConvert.SerializeObject(value, settings);
        }
	}
}
