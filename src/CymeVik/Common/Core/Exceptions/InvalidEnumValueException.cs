/*
 * Exception for an unacceptable enum value, built from the value alone or from an argument name
 * and value.
 */
using System;
using System.ComponentModel;

namespace CymeVik.Common.Core.Exceptions
{
    public class InvalidEnumValueException : InvalidEnumArgumentException
    {
        public InvalidEnumValueException(object enumValue) : base("Invalid Enum Value: " + (enumValue == null ? String.Empty : enumValue.ToString()))
        {

        }

        /// <summary>
        /// The value is unboxed to int, so the enum must have an int underlying type.
        /// </summary>
        public InvalidEnumValueException(string argumentName, object enumValue) : base(argumentName, (int)enumValue, enumValue.GetType())
        {
            
        }
    }
}
