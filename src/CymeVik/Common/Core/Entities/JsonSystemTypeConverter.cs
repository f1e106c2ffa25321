using System;
using Newtonsoft.Json;

namespace CymeVik.Common.Core.Entities
{
	/// <summary>
	/// Forces the Type to be serialized as just the string of the data type
	/// </summary>
	public class JsonSystemTypeConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			if ((Type)value == typeof(int))
			{
				writer.WriteValue("int");
			}
			else if ((Type)value == typeof(float))
			{
				writer.WriteValue("float");
			}
			else if ((Type)value == typeof(double))
			{
				writer.WriteValue("double");
			}
			else if ((Type)value == typeof(decimal))
			{
				writer.WriteValue("decimal");
			}
			else if ((Type)value == typeof(string))
			{
				writer.WriteValue("string");
			}
			else if ((Type)value == typeof(DateTime))
			{
				writer.WriteValue("datetime");
			}
			else if ((Type)value == typeof(bool))
			{
				writer.WriteValue("bool");
			}
			else
			{
				// Other types write their bare Name without namespace, such as "Guid", and generic
				// types give names like "List`1".
				writer.WriteValue(((Type)value).Name);
			}
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// not used
			return null;
		}

		/// <summary>
		/// WriteJson casts every value to Type, so attach this converter only to members holding a
		/// Type.
		/// </summary>
		public override bool CanConvert(Type objectType)
		{
			// all types use this converter
			return true;
		}
	}
}
