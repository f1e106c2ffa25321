/*
 * A Json.NET converter for strings. On write it lower-cases the first character, so "FilterId"
 * becomes "filterId", and on read it upper-cases it again. A null value is read back as null.
 */
using Newtonsoft.Json;
using System;

namespace CymeVik.Common.Core.Entities
{
    public class JsonNameConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                return;
            }

            // The value must be a non-empty string; any other type fails the cast, and an empty
            // string fails on str[0].
            var str = (String)value;
            var s = string.Format("{0}{1}", Char.ToLowerInvariant(str[0]), str.Substring(1));
            writer.WriteValue(s);
        }

        public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
        {
            if (reader.Value == null)
            {
                return null;
            }

            // The token value must be a non-empty string, for the same reason as on write.
            var str = (String)reader.Value;
            return string.Format("{0}{1}", Char.ToUpperInvariant(str[0]), str.Substring(1));
        }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }
    }
}
