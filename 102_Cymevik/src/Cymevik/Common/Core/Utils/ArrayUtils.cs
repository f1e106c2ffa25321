namespace CymeVik.Common.Core.Utils
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public static class ArrayUtils
    {
        public static string Join(this ICollection collection, string delimitter)
        {
            return StringUtils.GetDelimitedString(collection, delimitter);
        }
        /// <summary>
        /// Parses the given string value, splitting it by the given delimiter, trimming each element value, then
        /// converts them to the given type using TypeConvert.ChangeType.  Returns an empty array if the value
        /// is empty.  Throws and exception if any of the elements are not valid for the given type.
        /// </summary>
        /// <typeparam name="T">The type of the values found in the string</typeparam>
        /// <param name="value">The string to parse.</param>
        /// <param name="delimitter">The delimiter.</param>
        /// <returns>An array containing the elements in the given string, converted to the given type.</returns>
        public static T[] Parse<T>(string value, char delimitter)
        {
            return Split<T>(value, delimitter);
        }

        /// <summary>
        /// Splits the given string value, splitting it by the given delimiter, trimming each element value, then
        /// converts them to the given type using TypeConvert.ChangeType.  Returns an empty array if the value
        /// is empty.  Throws and exception if any of the elements are not valid for the given type.
        /// </summary>
        /// <typeparam name="T">The type of the values found in the string</typeparam>
        /// <param name="value">The string to parse.</param>
        /// <param name="delimitter">The delimiter.</param>
        /// <returns>An array containing the elements in the given string, converted to the given type.</returns>
        public static T[] Split<T>(string value, char delimitter)
        {
            // Null or empty gives an empty array; any element that fails to convert throws and
            // stops the parse.
            if (string.IsNullOrEmpty(value))
            {
                return new T[0];
            }

            string[] values = value.Split(delimitter);
            T[] provinceIds = new T[values.Length];

            for (int count = 0; count < values.Length; count++)
            {
                provinceIds[count] = TypeConvert.ChangeType<T>(values[count].Trim());
            }

            return provinceIds;
        }

        /// <summary>
        /// Returns the untrimmed text of each element that fails to convert; value must not be
        /// null.
        /// </summary>
        public static List<string> GetInvalidValues<T>(string value, char delimitter)
        {
            string[] values = value.Split(delimitter);
            List<string> invalidValues = new List<string>();

            for (int count = 0; count < values.Length; count++)
            {
                try
                {
                    TypeConvert.ChangeType<T>(values[count].Trim());
                }
                catch
                {
                    invalidValues.Add(values[count]);
                }
            }

            return invalidValues;
        }
    }
}
