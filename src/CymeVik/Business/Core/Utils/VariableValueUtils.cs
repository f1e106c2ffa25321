using System;
using System.Globalization;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Core.Utils
{
    /// <summary>
    /// Converts variable values between stored strings and typed values, choosing the form by
    /// variable type.
    /// </summary>
    public static class VariableValueUtils
    {
        /// <summary>
        /// Returns the value converted to its typed form.
        /// </summary>
        /// <param name="variableType">Variable type: used to distinguish date vs numeric in string form</param>
        /// <param name="value">Variable value.</param>
        /// <returns>Value as DateTime, double or string.</returns>
        public static object GetValueAsType(VariableType variableType, string value)
        {
            // Null and empty both mean no value, for every variable type.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            else if (variableType == VariableType.Date)
            {
                return DateUtils.ParseNeutralDate(value);
            }
            else if (variableType.HasNumericValue())
            {
                // Uses the invariant culture, like GetValueAsString, so a stored "1.5" reads back
                // the same under a comma-decimal culture.
                return double.Parse(value, CultureInfo.InvariantCulture);
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Returns the value as one of:
        /// - CymeVikDate
        /// - double
        /// - string
        ///
        /// For backward compatibility.
        /// 
        /// Generally, GetValueAsType should be used instead.
        /// </summary>
        /// <param name="variableType">Variable type: used to distinguish date vs numeric in string form</param>
        /// <param name="value">Variable value.</param>
        /// <returns>Value as CymeVikDate, double or string.</returns>
        public static object GetValueAsModelType(VariableType variableType, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            else if (variableType == VariableType.Date)
            {
                // Same as GetValueAsType except the date is cast to CymeVikDate.
                return (CymeVikDate)
                        DateUtils.ParseNeutralDate(value);
            }
            else if (variableType.HasNumericValue())
            {
                return double.Parse(value, CultureInfo.InvariantCulture);
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Returns the value as a string (for storage in database).
        /// </summary>
        /// <param name="variableType">Variable type: used to distinguish date vs numeric in string form</param>
        /// <param name="value">Variable value.</param>
        /// <returns>Value as string.</returns>
        public static string GetValueAsString(VariableType variableType, object value)
        {
            if (value == null)
            {
                return null;
            }
            else if (variableType == VariableType.Date)
            {
                // Expects a DateTime; passing a CymeVikDate relies on a conversion from it to
                // DateTime?.
                return DateUtils.FormatToShortDate(
                    (DateTime?)value);
            }
            else if (variableType.HasNumericValue())
            {
                // Invariant culture keeps the stored text independent of the server locale.
                return ((double)value).ToString(
                    CultureInfo.InvariantCulture);
            }
            else
            {
                return value.ToString();
            }
        }
    }
}
