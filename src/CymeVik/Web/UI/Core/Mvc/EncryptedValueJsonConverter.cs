/*
 * Json.NET converter that writes instances of the shared GlobalTypes list as a dictionary of their
 * public properties. Whitelisted values are encrypted the same way as
 * EncryptedValueJavaScriptConverter.Serialize.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Encryption;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.UI.Core.Mvc
{
	public class EncryptedValueJsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object obj, JsonSerializer serializer)
		{
			Type type = obj.GetType();
			var output = new Dictionary<string, object> ();
			foreach (var p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				if (p.CanRead)
				{
					object inputValue = p.GetValue(obj, null);
					string salt = EncryptedValueWhiteList.GetSalt(p.Name);
					//We don't encrypt a null value
					if (ApplicationContext.CymeVikSettings.EncryptParameters && inputValue != null
						&& string.IsNullOrEmpty(salt) == false)
					{
						// Passes a null seed here, whereas the JavaScript converter passes its
						// Seed property.
						inputValue = EncryptionUtils.EncryptModelParameter(salt, inputValue.ToString(), null);
					}

					output.Add(p.Name, inputValue);
				}
			}

			// The dictionary is handed back to the serializer, so the property values are written
			// with its normal settings.
			serializer.Serialize(writer, output);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			return null;
		}

		public override bool CanConvert(Type objectType)
		{
			// Matches exact types only; subclasses of listed types are not picked up by this
			// converter.
			return EncryptedValueJavaScriptConverter.GlobalTypes.Contains(objectType);
		}
	}
}
