/*
 * JavaScriptSerializer converter that writes an object's public readable properties into a
 * dictionary, encrypting whitelisted ones, and does the reverse when reading. A property is
 * encrypted or decrypted only when parameter encryption is on, its value is non-null and
 * EncryptedValueWhiteList gives its name a salt; the Seed set on the converter is passed along in
 * both directions. Reading creates the target type with its parameterless constructor and converts
 * each value to the property's type. The types handled are the ones set in Types, or GlobalTypes
 * when none are set; the Json.NET converter reuses that same list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web.Script.Serialization;
using CymeVik.Business.Config;
using CymeVik.Business.Subjects;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.CustomPortal.PortalJsonCreator;

namespace CymeVik.Web.UI.Core.Mvc
{
    public class EncryptedValueJavaScriptConverter : JavaScriptConverter
    {
        /// <summary>
        /// Shared default list of handled types, also read by
        /// EncryptedValueJsonConverter.CanConvert.
        /// </summary>
        public static readonly List<Type> GlobalTypes = new List<Type>
                                                            {
                                                                typeof (JsonEncounter),
                                                                typeof (JsonReport),
                                                                typeof (JsonSubject),
                                                                typeof (JsonUser),
                                                                typeof (JsonVariableGroup),
                                                                typeof (VariableExtImpl),
                                                                typeof (SubjectSearchResult),
                                                                typeof(SubjectSearchResultEncounterData)
                                                            };

        /// <summary>
        /// Passed to both encryption and decryption, so a value written under one seed can only be
        /// read with the same seed.
        /// </summary>
        public string Seed { get; set; }

        public IEnumerable<Type> Types { get; set; }

        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                // When Types has not been set, GlobalTypes is used.
                return Types ?? GlobalTypes;
            }
        }

        public EncryptedValueJavaScriptConverter()
        {
        }

        internal EncryptedValueJavaScriptConverter(IEnumerable<Type> types, string seed)
        {
            Types = types;
            Seed = seed;
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            Type type = obj.GetType();
            var dictionary = new Dictionary<string, object>();
            // Only public instance properties are written; write-only ones are skipped below.
            var props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);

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
                    // The value's ToString text is encrypted, so the client receives a string
                    // whatever the property's type.
                    value = EncryptionUtils.EncryptModelParameter(salt, value.ToString(), Seed);
                }

                // Add would throw on a repeated key, but property names from GetProperties on one
                // type are distinct apart from hidden or indexed members.
                dictionary.Add(prop.Name, value);
            }

            return dictionary;
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // The target type needs a public parameterless constructor.
            object returnValue = Activator.CreateInstance(type);
            PropertyInfo[] props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.SetField);

            foreach (var propertyInfo in props)
            {
                object valueFromDict;

                // Read-only properties and properties missing from the JSON keep their constructor
                // values.
                if (propertyInfo.CanWrite && dictionary.TryGetValue(propertyInfo.Name, out valueFromDict))
                {
                    string salt = EncryptedValueWhiteList.GetSalt(propertyInfo.Name);

                    // As in Serialize, only a non-null value with a salt is decrypted, and only
                    // when encryption is switched on.
                    if(ApplicationContext.CymeVikSettings.EncryptParameters && valueFromDict != null && !string.IsNullOrEmpty(salt))
                    {
                        valueFromDict = EncryptionUtils.DecryptModelParameter(salt, valueFromDict.ToString(), Seed);
                    }

                    // Decrypted values come back as strings and are converted to the property type.
                    propertyInfo.SetValue(returnValue, TypeConvert.ChangeType(valueFromDict, propertyInfo.PropertyType), null);
                }
            }

            return returnValue;
        }
    }
}
