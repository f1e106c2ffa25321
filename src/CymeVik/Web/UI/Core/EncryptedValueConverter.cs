/*
 * Type converter that builds an instance of the type given at construction from a string or int,
 * by calling that type's constructor with the value. In the other direction it returns string and
 * int values unchanged.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Web;

namespace CymeVik.Web.UI.Core
{
    public class EncryptedValueConverter : TypeConverter
    {
        private readonly Type _type;

        /// <summary>
        /// _type needs a public constructor that takes the incoming string or int, or
        /// Activator.CreateInstance throws during ConvertFrom.
        /// </summary>
        public EncryptedValueConverter(Type type)
        {
            _type = type;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type destinationType)
        {
            // Accepts string and int as source types and leaves all others to the base converter.
            if (destinationType == typeof (string)
                || destinationType == typeof (int))
            {
                return true;
            }

            return base.CanConvertFrom(context, destinationType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string)
                || destinationType == typeof(int))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            return base.IsValid(context, value);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string
                || value is int)
            {
                // The string or int is handed straight to the constructor; no parsing happens
                // here.
                return Activator.CreateInstance(_type, value);
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Ints and strings come back as they are, whatever destinationType asks for; other
            // values go to the base converter.
            if (value is int)
            {
                return (int) value;
            }
            if (value is string)
            {
                return value.ToString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
