/*
 * Wraps Newtonsoft.Json with fresh settings on each call and camel-cases property names by
 * default, so a FirstName property reads and writes as "firstName". ToJson also indents its output
 * unless indent is false.
 */
namespace CymeVik.Web.UI.Utils
{
	using Newtonsoft.Json;
	using Newtonsoft.Json.Serialization;
	using IContractResolver = Newtonsoft.Json.Serialization.IContractResolver;

	public static class JsonUtils
	{
		public static T FromJson<T>(string value, bool camelCase = true)
		{
			var settings = new JsonSerializerSettings();
			if (camelCase)
			{
				settings.ContractResolver = new CamelCasePropertyNamesContractResolver();
			}
			return JsonConvert.DeserializeObject<T>(value, settings);
		}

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
}
