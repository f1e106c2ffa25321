/*
 * A filter variable for text columns: it reports string as its type and returns the stored value
 * at an index unchanged, except that null or empty values become null.
 */
using System;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Workspaces.Filtering
{
	public class FilterVariableText : FilterVariable
	{
		internal FilterVariableText(int intervalId, int outputVariableId, string variableName)
			: base(intervalId, outputVariableId, variableName)
		{}

		public override Type Type
		{
			get { return typeof(string); }
		}

		public override object GetConvertedValue(int index)
		{
			string stringValue = Values[index];
			if (string.IsNullOrEmpty(stringValue)) return null;
			return stringValue;
		}
	}
}
