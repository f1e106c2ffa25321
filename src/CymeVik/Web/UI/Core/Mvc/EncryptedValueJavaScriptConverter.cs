/*
 * JavaScriptSerializer converter that turns the listed types into name/value dictionaries and
 * back. When the EncryptParameters setting is on, it encrypts property values whose names have a
 * salt in EncryptedValueWhiteList. Serialize and Deserialize walk public instance properties by
 * reflection, and both pass this converter's Seed to EncryptionUtils. EncryptedValueJsonConverter
 * shares the global type list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web.Script.Serialization;
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.UI.Core.Mvc
{
	public class EncryptedValueJavaScriptConverter : JavaScriptConverter
	{
		/// <summary>
		/// Applies whenever Types is not set; EncryptedValueJsonConverter.CanConvert reads the same
		/// list.
		/// </summary>
		public static readonly List<Type> GlobalTypes = new List<Type>
		                                                {
		                                                	typeof (CustomPortal.PortalJsonCreator.JsonEncounter),
		                                                	typeof (CustomPortal.PortalJsonCreator.JsonReport),
		                                                	typeof (CustomPortal.PortalJsonCreator.JsonSubject),
		                                                	typeof (CustomPortal.PortalJsonCreator.JsonUser),
		                                                	typeof (CustomPortal.PortalJsonCreator.JsonVariableGroup),
		                                                	typeof (CymeVik.Business.Variables.VariableExtImpl),
		                                                	typeof (CymeVik.Business.Subjects.SubjectSearchResult),
		                                                	typeof (CymeVik.Business.Subjects.SubjectSearchResultEncounterData)
		                                                };

		public string Seed { get; set; }

		public IEnumerable<Type> Types { get; set; }

		public override IEnumerable<Type> SupportedTypes
		{
		  get { return Types ?? GlobalTypes; }
		}

		public EncryptedValueJavaScriptConverter(){}

		/// <summary>
		/// Gives a converter its own type list and seed; the public constructor leaves both null,
		/// so GlobalTypes applies.
		/// </summary>
		internal EncryptedValueJavaScriptConverter(IEnumerable<Type> types, string seed)
		{
			Types = types;
			Seed = seed;
		}

		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			Type type = obj.GetType();
			var result = new Dictionary<string, object>();
			foreach (PropertyInfo propertyInfo in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				if (propertyInfo.CanRead)
				{
					object objResult = propertyInfo.GetValue(obj, null);
					// The salt is looked up by property name only, so a given name is treated the
					// same on every type. A name with no salt is left unencrypted.
					string salt = EncryptedValueWhiteList.GetSalt(propertyInfo.Name);
					//We don't encrypt a null value
					if (ApplicationContext.CymeVikSettings.EncryptParameters && objResult != null
						&& string.IsNullOrEmpty(salt) == false)
					{
						// The value is encrypted from its ToString form, so a number such as 42 is
						// written out as an encrypted string rather than a number.
						objResult = EncryptionUtils.EncryptModelParameter(salt,
																			objResult.ToString(),
																			Seed);
					} 
					// Null values and properties without a salt are copied unchanged.
					result.Add(propertyInfo.Name, objResult);
				}
			}

			return result;
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Needs a public parameterless constructor. Properties missing from the dictionary
			// keep the values the constructor gave them.
			object result = Activator.CreateInstance(type);
			foreach (
				PropertyInfo propertyInfo in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetField | BindingFlags.SetProperty))
			{
				object objResult;
				if (propertyInfo.CanWrite && dictionary.TryGetValue(propertyInfo.Name, out objResult))
				{
					string salt = EncryptedValueWhiteList.GetSalt(propertyInfo.Name);
					//We don't encrypt a null value
					if (ApplicationContext.CymeVikSettings.EncryptParameters && objResult != null
						&& string.IsNullOrEmpty(salt) == false)
					{
						// Decryption happens before type conversion, so the conversion below
						// receives the decrypted text.
						objResult = EncryptionUtils.DecryptModelParameter(salt,
																			objResult.ToString(),
																			Seed);
					}

					// The possibly decrypted value goes through TypeConvert.ChangeType with the
					// property's type before it is assigned.
					object convertedObject = TypeConvert.ChangeType(objResult, propertyInfo.PropertyType);

					propertyInfo.SetValue(result, convertedObject, null);
				}
			}

			return result;
		}
	}
}
