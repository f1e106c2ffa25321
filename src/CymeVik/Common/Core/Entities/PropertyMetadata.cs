/*
 * Describes one field (name, required flag, maximum length, CLR type and optional bounds) and
 * checks values against it. The first constructor takes explicit bounds. The second fills default
 * bounds from the type. Validate returns a list of errors and never throws for a value of the
 * wrong type. Every error is a general unexpected error with a text message.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Common.Core.Entities
{
    [Serializable]
    public class PropertyMetadata
    {
        public int? Length { get; set; }
        public string Name { get; internal set; }
        public bool IgnoreTime { get; set; }
        public bool IsRequired { get; set; }
        /// <summary>
        /// This is an alias that reads and writes IsRequired.
        /// </summary>
        public bool Required { get { return IsRequired; } set { IsRequired = value; } }
        public Type Type { get; set; }
        public object MinValue { get; set; }
        public object MaxValue { get; set; }

        /// <summary>
        /// Init is not called here, so bounds left null mean no range check at all.
        /// </summary>
        public PropertyMetadata(string name, bool isRequired, int? length, Type type, object minValue, object maxValue)
        {
            Name = name;
            IsRequired = isRequired;
            Length = length;
            Type = type;
            if (minValue != null)
            {
                MinValue = minValue;
            }
            if (maxValue != null)
            {
                MaxValue = maxValue;
            }
        }

        public PropertyMetadata(string name, bool isRequired, int? length, Type type, bool ignoreTime = false)
        {
            Name = name;
            IgnoreTime = ignoreTime;
            IsRequired = isRequired;
            Length = length;
            Type = type;
            Init();
        }

        private void Init()
        {
            // The int bounds cover the whole Int32 range, so the int range check can fail only if
            // the bounds are changed later.
            if (Type == typeof(int))
            {
                MinValue = Int32.MinValue;
                MaxValue = Int32.MaxValue;
            }
            if (Type == typeof(double))
            {
                MinValue = ConstantsDatabaseDataType.DoubleMin;
                MaxValue = ConstantsDatabaseDataType.DoubleMax;
            }
            if (Type == typeof(DateTime))
            {
                MinValue = ConstantsDatabaseDataType.DateTimeMin;
                MaxValue = ConstantsDatabaseDataType.DateTimeMax;
            }
        }

        public IEnumerable<CymeVikError> Validate(object value)
        {
            var errors = new List<CymeVikError>();
            // A required null gives a single error and stops there.
            if (Required && value == null)
            {
                errors.Add(ErrorDefinition.General.UnexpectedError.ToError(Name + " is required, but was null"));
                return errors;
            }

            // An optional null is always valid.
            if (value == null)
            {
                return errors;
            }

            // For bool only the type is checked; there are no bounds.
            if (Type == typeof(bool))
            {
                var typedValue = value as bool?;
                if (typedValue == null)
                {
                    errors.Add(ErrorDefinition.General.UnexpectedError.ToError("Unable to cast " + Name + " to " + Type.Name));
                    return errors;
                }
            }
            else if (Type == typeof(char))
            {
                var typedValue = value as char?;
                if (typedValue == null)
                {
                    errors.Add(ErrorDefinition.General.UnexpectedError.ToError("Unable to cast " + Name + " to " + Type.Name));
                    return errors;
                }
                // The bounds must be boxed chars, otherwise the cast throws; a boxed int such as
                // 65 would fail here.
                if (MinValue != null && typedValue < (char)MinValue)
                {
                    errors.Add(ErrorDefinition.General.UnexpectedError.ToError(String.Format("{0}'s value ({1}) is less than the minValue ({2})", Name, typedValue, MinValue)));
                }
                if (MaxValue != null && typedValue > (char)MaxValue)
                {
                    errors.Add(ErrorDefinition.General.UnexpectedError.ToError(String.Format("{0}'s value ({1}) is more than the maxValue ({2})", Name, typedValue, MaxValue)));
                }
            }
            else if (Type == typeof(DateTime))
            {
                // The value must be a boxed DateTime; any other type returns the cast error at
                // once.
                var typedValue = value as DateTime?;
                if (typedValue == null)
                {
                    errors.Add(ErrorDefinition.General.UnexpectedError.ToError("Unable to cast " + Name + " to " + Type.Name));
                    return errors;
                }
                if (IgnoreTime)
                {
                    // With IgnoreTime set, only midnight is accepted; 10:30 adds an error, and the
                    // range checks still run.
                    if (typedValue.Value.Hour != 0 || typedValue.Value.Minute != 0 || typedValue.Value.Second != 0 || typedValue.Value.Millisecond != 0)
                    {
                        errors.Add(ErrorDefinition.General.UnexpectedError.ToError("A time was specified for field " + Name + " when the IgnoreTime attribute was set"));
                    }
                }
                if (MinValue != null && typedValue < (DateTime)MinValue)
                {
                    errors.Add(ErrorDefinition.General.UnexpectedError.ToError(String.Format("{0}'s value ({1}) is less than the minValue ({2})", Name, typedValue, MinValue)));
                }
                if (MaxValue != null && typedValue > (DateTime)MaxValue)
                {
                    errors.Add(ErrorDefinition.General.UnexpectedError.ToError(String.Format("{0}'s value ({1}) is more than the maxValue ({2})", Name, typedValue, MaxValue)));
                }
            }
            else if (Type == typeof(double))
            {
                // An int passed for a double field fails this cast, so 5 must be given as 5.0.
                var typedValue = value as double?;
                if (typedValue == null)
                {
                    errors.Add(ErrorDefinition.General.UnexpectedError.ToError("Unable to cast " + Name + " to " + Type.Name));
                    return errors;
                }
                if (MinValue != null && typedValue < (double)MinValue)
                {
                    errors.Add(ErrorDefinition.General.UnexpectedError.ToError(String.Format("{0}'s value ({1}) is less than the minValue ({2})", Name, typedValue, MinValue)));
                }
                if (MaxValue != null && typedValue > (double)MaxValue)
                {
                    errors.Add(ErrorDefinition.General.UnexpectedError.ToError(String.Format("{0}'s value ({1}) is more than the maxValue ({2})", Name, typedValue, MaxValue)));
                }
            }
            else if (Type == typeof(int))
            {
                var typedValue = value as int?;
                if (typedValue == null)
                {
                    errors.Add(ErrorDefinition.General.UnexpectedError.ToError("Unable to cast " + Name + " to " + Type.Name));
                    return errors;
                }
                if (MinValue != null && typedValue < (int)MinValue)
                {
                    errors.Add(ErrorDefinition.General.UnexpectedError.ToError(String.Format("{0}'s value ({1}) is less than the minValue ({2})", Name, typedValue, MinValue)));
                }
                if (MaxValue != null && typedValue > (int)MaxValue)
                {
                    errors.Add(ErrorDefinition.General.UnexpectedError.ToError(String.Format("{0}'s value ({1}) is more than the maxValue ({2})", Name, typedValue, MaxValue)));
                }
            }
            else if (Type == typeof(string))
            {
                var typedValue = value as string;
                if (typedValue == null)
                {
                    errors.Add(ErrorDefinition.General.UnexpectedError.ToError("Unable to cast " + Name + " to " + Type.Name));
                    return errors;
                }
                // A null Length skips the check. Example: with Length 30, a 31-character string
                // adds one error.
                if (Length != null && typedValue.Length > Length)
                {
                    errors.Add(ErrorDefinition.General.UnexpectedError.ToError(String.Format("{0} length ({1}) exceeds the max length ({2})", Name, typedValue.Length, Length)));
                }
            }
            // Types not handled above, such as long or decimal, pass without any check.
            return errors;
        }
    }
}
