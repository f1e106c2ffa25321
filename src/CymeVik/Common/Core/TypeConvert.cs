using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core
{
    /// <summary>
    /// Converts a value, most often text from a request, a setting or a stored row, to the type a
    /// caller asks for. Missing values (null, DBNull, blank text) become null for nullable and
    /// reference types; enums take a name or a number; class-based enums take their Id; a type
    /// with a conversion operator from the value's type goes through that operator.
    /// </summary>
    public static class TypeConvert
    {
        public static T ChangeType<T>(this object value)
        {
            return (T)ChangeType(value, typeof(T));
        }

        /// <summary>
        /// The default value stands in for a value that is missing or does not convert.
        /// </summary>
        public static T ChangeType<T>(this object value, T defaultValue)
        {
            try
            {
                object result = ChangeType(value, typeof(T));
                return result == null ? defaultValue : (T)result;
            }
            catch (Exception ex) when (IsConversionFailure(ex))
            {
                return defaultValue;
            }
        }

        public static bool CanChangeType(object value, Type type)
        {
            try
            {
                ChangeType(value, type);
                return true;
            }
            catch (Exception ex) when (IsConversionFailure(ex))
            {
                return false;
            }
        }

        /// <summary>
        /// Throws when a value does not convert to a non-nullable type; for a nullable type such a
        /// value becomes null.
        /// </summary>
        public static object ChangeType(object value, Type type)
        {
            Type underlying = Nullable.GetUnderlyingType(type);
            Type target = underlying ?? type;
            bool canBeNull = underlying != null || !type.IsValueType;

            string text = value as string;
            if (value == null || value == DBNull.Value || (text != null && text.Trim().Length == 0 && target != typeof(string)))
            {
                if (canBeNull)
                {
                    return null;
                }
                throw new InvalidCastException(string.Format("A missing value cannot be converted to {0}.", target.Name));
            }

            if (target.IsInstanceOfType(value))
            {
                return value;
            }

            try
            {
                return Convert(value, target);
            }
            catch (Exception ex) when (underlying != null && IsConversionFailure(ex))
            {
                return null;
            }
        }

        private static object Convert(object value, Type target)
        {
            string text = value.ToString().Trim();

            if (target.IsEnum)
            {
                long number;
                return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)
                    ? Enum.ToObject(target, number)
                    : Enum.Parse(target, text, true);
            }

            if (typeof(ITypeSafeEnum).IsAssignableFrom(target))
            {
                int id = int.Parse(text, CultureInfo.InvariantCulture);
                object match = target.GetFields(BindingFlags.Public | BindingFlags.Static)
                    .Select(field => field.GetValue(null))
                    .OfType<ITypeSafeEnum>()
                    .FirstOrDefault(enumValue => enumValue.Id == id);
                if (match == null)
                {
                    throw new InvalidCastException(string.Format("{0} has no value with id {1}.", target.Name, id));
                }
                return match;
            }

            if (target == typeof(Guid))
            {
                return new Guid(text);
            }

            if (target == typeof(bool) && (text == "0" || text == "1"))
            {
                return text == "1";
            }

            MethodInfo conversion = target.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(method => (method.Name == "op_Implicit" || method.Name == "op_Explicit")
                    && method.ReturnType == target
                    && method.GetParameters()[0].ParameterType == value.GetType());
            if (conversion != null)
            {
                return conversion.Invoke(null, new[] { value });
            }

            if (value is string)
            {
                return System.Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
            }

            return System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        private static bool IsConversionFailure(Exception ex)
        {
            if (ex is TargetInvocationException && ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            return ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException;
        }
    }
}
