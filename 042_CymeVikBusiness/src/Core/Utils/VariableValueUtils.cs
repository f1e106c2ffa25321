using System;
using System.Globalization;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Core.Utils
{
    public static class VariableValueUtils
    {
        /// <summary>
        /// An empty or null string always gives null, whatever the type. Numbers are parsed with
        /// the invariant culture, like GetValueAsString below.
        /// </summary>
        public static object GetValueAsType(VariableType variableType, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            if (variableType == VariableType.Date)
            {
                // date must be in a neutral format
                return DateUtils.ParseNeutralDate(value);
            }
            if (variableType.HasNumericValue())
            {
                return Double.Parse(value, CultureInfo.InvariantCulture);
            }
            return value;
        }

        /// <summary>
        /// For numeric types the value must be a boxed Double; an int would throw an invalid cast.
        /// For example, 2.5 is written as "2.5" in every culture.
        /// </summary>
        public static string GetValueAsString(VariableType variableType, Object value)
        {
            if (value == null)
            {
                return null;
            }
            if (variableType == VariableType.Date)
            {
                // date must be in a neutral format
                return DateUtils.FormatToShortDate((DateTime?)value);
            }
            if (variableType.HasNumericValue())
            {
                return ((Double)value).ToString(CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }
    }
}
