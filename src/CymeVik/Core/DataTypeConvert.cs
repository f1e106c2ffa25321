/*
 * Converts strings to dates, numbers and booleans, and formats dates for display. Convert builds a
 * method name from the requested type and finds a public static method of that name that takes one
 * string. Renaming a To method therefore changes which types Convert can handle.
 */
using System;
using System.Reflection;

namespace CymeVik.Core
{
    public static class DataTypeConvert
    {
        private const string DisplayDateFormat = "MMMM dd, yyyy";
        /// <summary>
        /// Parses with the current culture.
        /// </summary>
        public static DateTime ToDateTime(string value)
        {
            return DateTime.Parse(value);
        }

        public static string ToDisplayString(DateTime value)
        {
            // The month name comes from the current culture, and the day always has two digits, so
            // day 5 prints as "05".
            return value.ToString(DisplayDateFormat);
        }

        public static double ToDouble(string value)
        {
            if (CymeVik.Common.Core.Utils.StringUtils.IsEmpty(value))
            {
                throw new FormatException("Cannot convert null to an double");
            }
            return double.Parse(value);
        }

        public static double? ToDoubleNullable(this string value)
        {
            if (CymeVik.Common.Core.Utils.StringUtils.IsEmpty(value))
            {
                return null;
            }
            return double.Parse(value);
        }
        public static int ToInt(string value)
        {
            if (CymeVik.Common.Core.Utils.StringUtils.IsEmpty(value))
            {
                throw new FormatException("Cannot convert null to an integer");
            }
            // int.Parse uses the current culture and throws OverflowException for text outside the
            // int range.
            return int.Parse(value);
        }

        public static int ToInt32(string value)
        {
            // Convert asks for "ToInt32" because the name of typeof(int) is Int32, and this alias
            // answers that lookup.
            return ToInt(value);
        }

        /// <summary>
        /// int.MinValue is treated as a null marker and returns null.
        /// </summary>
        public static int? ToIntNullable(this string value)
        {
            if (CymeVik.Common.Core.Utils.StringUtils.IsEmpty(value))
            {
                return null;
            }
            var number = ToInt(value);
            // The text "-2147483648" parses to int.MinValue and so comes back as null.
            if (number == int.MinValue)
            {
                return null;
            }
            return number;
        }

        public static int? ToIntNullable32(string value)
        {
            return ToIntNullable(value);
        }

        /// <summary>
        /// Only 1 maps to true; every other number, including 2 or -1, gives false.
        /// </summary>
        public static bool ToBoolean(int value)
        {
            if (value == 1)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Only the exact text "1" is true; "true" or " 1" give false.
        /// </summary>
        public static bool ToBoolean(string value)
        {
            if (value == "1")
            {
                return true;
            }

            return false;
        }

        public static object Convert(object value, Type type)
        {
            Type underlying = Nullable.GetUnderlyingType(type);
            string function = underlying == null
                ? "To" + type.Name
                : "To" + (underlying == typeof(int) ? "Int" : underlying.Name) + "Nullable";
            if (function == "ToString")
            {
                return value.ToString();
            }
            // A type with no matching method, such as long, makes GetMethod return null, and the
            // Invoke call below then throws NullReferenceException.
            MethodInfo method = typeof (DataTypeConvert).GetMethod(function, BindingFlags.Public | BindingFlags.Static, null, new[] {typeof (string)}, null);
            // The value is passed as text, and exceptions from the called method arrive wrapped in
            // TargetInvocationException.
            return method.Invoke(null, new object[] {value == null ? null : value.ToString()});
        }
    }
}
