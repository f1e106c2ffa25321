using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Utils
{
    /// <summary>
    /// General-purpose utility methods to manipulate enums.
    /// </summary>
    public static class EnumUtils
    {
        #region Static Methods

        /// <summary>
        /// Converts a given enum to one of another type.
        /// </summary>
        /// <typeparam name="T">Type with which to parse the string.</typeparam>
        /// <param name="value">Enum to be converted.</param>
        /// <returns>Converted enum</returns>
        public static T Convert<T>(System.Enum value)
        {
            try
            {
                // First, we need to get the value.
                var name = System.Enum.GetName(value.GetType(), value);

                // We might have rearranged the enum, so we need to return
                // the new type.
                return (T)System.Enum.Parse(typeof(T), name);
            }
            catch
            {
                // Any failure, including a missing name in T, is reported as an unsupported-value
                // exception for the source value.
                throw ExceptionUtils.GetUnsupportedEnumValueException(value);
            }
        }

        /// <summary>
        /// Create a dictionary of the enum value with either the name or the value of the specified enum type as the key 
        /// and the value of the key as the value.
        /// </summary>
        /// <param name="type">enum type</param>
        /// <param name="storeNameAsKey">if true then use the enum name as the key else use the enum value as the key</param>
        /// <returns>dictionary of the enum names and values</returns>
        public static IDictionary CreateDictionary(System.Type type, bool storeNameAsKey)
        {
            return CreateDictionary(type, storeNameAsKey, null);
        }

        /// <summary>
        /// Create a dictionary of the enum value with either the name or the value of the specified enum type as the key 
        /// and the value of the key as the value.
        /// Ignore items in the ignore value parameter.
        /// </summary>
        /// <param name="type">enum type</param>
        /// <param name="storeNameAsKey">if true then use the enum name as the key else use the enum value as the key</param>
        /// <param name="ignoreValue">array of enum object values that should not be in dictionary</param>
        /// <returns>dictionary of the enum names and values</returns>
        public static IDictionary CreateDictionary(System.Type type, bool storeNameAsKey, params object[] ignoreValue)
        {
            // Need a list of the ignore values
            var ignoreList = GetIgnoreList(ignoreValue);

            // ListDictionary keeps insertion order, so entries follow field or value order; Add
            // throws on a duplicate key.
            IDictionary dictionary = new System.Collections.Specialized.ListDictionary();

            // Type safe enum with a private constructor and public static fields?
            if (typeof(ITypeSafeEnum).IsAssignableFrom(type))
            {
                // GetValue ignores the argument for static fields; every public static field must
                // implement ITypeSafeEnum or the foreach cast throws.
                foreach (ITypeSafeEnum enumObject in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                    .Select(v => v.GetValue(v)))
                {
                    // Create dictionary as name and value or value and name
                    if (ignoreValue == null || !ignoreList.Contains(enumObject.Id))
                    {
                        var name = enumObject.Name;
                        if (storeNameAsKey)
                            dictionary.Add(name, enumObject.Id);
                        else
                            dictionary.Add(enumObject.Id, name);
                    }
                }
            }
            // Handle normal System.Enum type
            else
            {
                // The int cast throws for enums whose underlying type is not int.
                foreach (int value in System.Enum.GetValues(type))
                {
                    // Make sure value is supposed to be in the dictionary
                    if (ignoreValue == null || !ignoreList.Contains(value))
                    {
                        // Create dictionary as name and value or value and name
                        var name = System.Enum.GetName(type, value);
                        // Spaces are stripped from name keys; enum member names cannot contain
                        // spaces, so the names stay as they are.
                        if (storeNameAsKey)
                            dictionary.Add(name.Replace(" ", ""), value);
                        else
                            dictionary.Add(value, name);
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Create a dictionary from the list of TypeSafeEnum objects with the name and value of the item 
        /// Ignore items in the ignore value parameter.
        /// </summary>
        /// <param name="enumObjects">list of TypeSafeEnum objects</param>
        /// <param name="ignoreValue">array of enum object values that should not be in dictionary</param>
        /// <returns>dictionary of the enum name and values</returns>
        public static IDictionary CreateDictionary(IList<ITypeSafeEnum> enumObjects, params ITypeSafeEnum[] ignoreValue)
        {
            // Need a list of the ignore values
            var ignoreList = GetIgnoreList(ignoreValue);

            // OrderedDictionary keeps the order of enumObjects for binding.
            IDictionary dictionary = new System.Collections.Specialized.OrderedDictionary();
            foreach (var enumObject in enumObjects)
            {
                // Make sure value is supposed to be in the dictionary
                if (ignoreList == null || !ignoreList.Contains(enumObject))
                {
                    dictionary.Add(enumObject.Id, enumObject.Name);
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Create a list of enum value with the value of the specified enum type 
        /// Ignore items in the ignore value parameter.
        /// </summary>
        /// <param name="type">enum type</param>
        /// <param name="ignoreValue">array of enum values that should not be in the collection</param>
        /// <returns>collection of the enum value</returns>
        public static IEnumerable<System.Enum> CreateList(System.Type type, params System.Enum[] ignoreValue)
        {
            var values = System.Enum.GetValues(type);
            IList<System.Enum> list = new List<System.Enum>();

            foreach (var value in values)
            {
                // Make sure value is supposed to be in the list
                if (ignoreValue == null || !ignoreValue.Contains((System.Enum)value))
                {
                    // Currently atleast one system enum has not set as the first enum
                    // This if is more specific to the user that we know about if we
                    // decide to do this for all enums we will have to change up how we
                    // handle the enums.
                    if (value.ToString() != "NotSet")
                    {
                        list.Add((System.Enum)value);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Convert a string into the specified enum type
        /// </summary>
        /// <typeparam name="T">enum type</typeparam>
        /// <param name="text">enum text string</param>
        /// <param name="ignoreCase">whether or not to ignore case for the string value</param>
        /// <returns>enum value from the string</returns>
        public static T Parse<T>(string text, bool ignoreCase = true)
        {
            try
            {
                return (T)System.Enum.Parse(typeof(T), text, ignoreCase);
            }
            catch (System.ArgumentException)
            {
                // The original ArgumentException is dropped, and callers get a plain Exception
                // with the text and type.
                throw new System.Exception(string.Format("Could not parse ({0}) into enum type ({1})", text, typeof(T)));
            }
        }

        /// <summary>
        /// Get integer value of the enum
        /// </summary>
        /// <param name="value">enum value</param>
        /// <returns>numeric value of the enum</returns>
        public static int ToInt(this System.Enum value)
        {
            // Throws OverflowException for values outside the int range, e.g. in long-based enums.
            return System.Convert.ToInt32(value);
        }

        #endregion Static Methods

        #region Support Methods

        /// <summary>
        /// Get IList object from the array of objects
        /// </summary>
        /// <param name="ignoreValue">array of object values</param>
        /// <returns>IList of object values</returns>
        private static IList GetIgnoreList(ITypeSafeEnum[] ignoreValue)
        {
            IList ignoreList = new ArrayList();

            // Need a list of the ignore values
            if (ignoreValue != null && ignoreValue.Length != 0)
            {
                foreach (var value in ignoreValue)
                {
                    ignoreList.Add(value);
                }
            }
            return ignoreList;            
        }

        /// <summary>
        /// Get IList object from the array of objects
        /// </summary>
        /// <param name="ignoreValue">array of object values</param>
        /// <returns>IList of object values</returns>
        private static IList GetIgnoreList(object[] ignoreValue)
        {
            IList ignoreList = new ArrayList();

            // Need a list of the ignore values
            if (ignoreValue != null && ignoreValue.Length != 0)
            {
                // Every entry must be an int; enum or other boxed values throw
                // InvalidCastException here.
                foreach (int value in ignoreValue)
                {
                    ignoreList.Add(value);
                }
            }
            return ignoreList;               
        }
        #endregion Support Methods
    }
}
