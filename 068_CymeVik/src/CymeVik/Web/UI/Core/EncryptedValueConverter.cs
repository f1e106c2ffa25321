/*
 * Builds instances of a configured type from a string or an int, and hands string and int values
 * back unchanged. ConvertFrom calls the stored type's constructor that takes the single given
 * value, so that type needs a constructor accepting a string, an int or both.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace CymeVik.Web.UI.Core
{
	public class EncryptedValueConverter : TypeConverter
	{
		private readonly Type _type;

		public EncryptedValueConverter(Type type)
		{
			_type = type;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string) || destinationType == typeof(int))
			{
				return true;
			}
			return base.CanConvertFrom(context, destinationType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string) || destinationType == typeof(int))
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
			if (value is string || value is int)
			{
				return Activator.CreateInstance(_type, new[] { value });
			}
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// The value is returned as is, whatever destinationType asks for; any other value falls
		/// through to the base converter.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value is int)
			{
				return ((int) value);
			}

			if (value is string)
			{
				return value.ToString();
			}
			
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
