/*
 * Wraps a filterable output variable whose filter values arrive as strings. GetInstance picks a
 * subclass from the VariableType, and each subclass reports its .NET Type and converts one entry
 * of Values at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces.Filtering
{
	public abstract class FilterVariable
	{
		private readonly int _intervalId;
		private readonly int _outputVariableId;
		private readonly string _variableName;

		public abstract Type Type { get; }
		public int IntervalId
		{
			get { return _intervalId; }
		}
		public int OutputVariableId
		{
			get { return _outputVariableId; }
		}
		/// <summary>
		/// IntervalId -1 means no interval and gives just the name; otherwise the interval is
		/// appended, so X with interval 3 gives X.3.
		/// </summary>
		public string TableColumnName
		{
			get
			{
				if (IntervalId == -1)
				{
					return VariableName;
				}
				return String.Concat(new object[] { VariableName, ".", IntervalId });
			}
		}
		public IList<string> Values { get; set; }
		public string VariableName
		{
			get { return _variableName; }
		}

		public static FilterVariable GetInstance(int intervalId, int outputVariableId, string variableName, VariableType variableType)
		{
			// Numeric types are checked first; any type that is not numeric, TEXT or DATE throws.
			if (variableType.HasNumericValue())
			{
				return new FilterVariableDecimal(intervalId, outputVariableId, variableName);
			}
			if (variableType == VariableType.TEXT)
			{
				return new FilterVariableText(intervalId, outputVariableId, variableName);
			}
			if (variableType == VariableType.DATE)
			{
				return new FilterVariableDateTime(intervalId, outputVariableId, variableName);
			}
			throw new Exception(String.Concat("Cannot filter on variable type: ", variableType));
		}

		protected FilterVariable(int intervalId, int outputVariableId, string variableName)
		{
			_intervalId = intervalId;
			_outputVariableId = outputVariableId;
			_variableName = variableName;
		}

		public abstract object GetConvertedValue(int index);
	}

	public class FilterVariableDecimal : FilterVariable
	{
		internal FilterVariableDecimal(int intervalId, int outputVariableId, string variableName) : base(intervalId, outputVariableId, variableName)
		{
		}

		public override object GetConvertedValue(int index)
		{
			var str = Values[index];
			// Null or empty entries become null rather than 0. Other entries parse with
			// NumberStyles.Float in the current culture, so under a culture using a dot, 1.5e3
			// gives 1500 and a thousands separator fails.
			if (string.IsNullOrEmpty(str))
			{
				return null;
			}
			return decimal.Parse(str, NumberStyles.Float);
		}

		public override Type Type
		{
			get { return typeof(decimal); }
		}
	}
}
