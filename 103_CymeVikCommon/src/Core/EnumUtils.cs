/*
 * Builds a ListDictionary that maps each int value of an enum type to its name, made readable by
 * StringUtils.AddSpacesBeforeCapitalsAndUppercaseID, and skips any values the caller asks to
 * ignore.
 */
using System.Collections;
using System.Collections.Specialized;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core
{
	/// <summary>
	/// Methods for dealing with Enums are declared here.
	/// </summary>
	public static class EnumUtils
	{
		public static IDictionary CreateDictionary(System.Type type)
		{
			// A null argument makes ignoreValue itself null, which the filter below reads as "keep
			// every value".
			return CreateDictionary(type, null);
		}

		public static IDictionary CreateDictionary(System.Type type, params object[] ignoreValue)
		{
			IList ignoreList = new ArrayList();
			if (ignoreValue != null && ignoreValue.Length > 0)
			{
				foreach (int i in ignoreValue)
				{
					ignoreList.Add(i);
				}
			}

			IDictionary dictionary = new ListDictionary();
			System.Array enumValues = System.Enum.GetValues(type);
			// Each value is unboxed as int, so an enum whose underlying type isn't int throws
			// InvalidCastException.
			foreach (int enumValue in enumValues)
			{
				if (ignoreValue == null || !ignoreList.Contains(enumValue))
				{
					string enumName = System.Enum.GetName(type, enumValue);
					enumName = StringUtils.AddSpacesBeforeCapitalsAndUppercaseID(enumName);
					dictionary.Add(enumValue, enumName);
				}				
			}			
			return dictionary;
		}
	}
}
