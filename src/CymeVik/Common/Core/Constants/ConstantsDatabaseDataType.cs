using System;
using System.Data.SqlTypes;

namespace CymeVik.Common.Core.Constants
{
	/// <summary>
	/// Holds constants relate to our Sql Server Datatypes
	/// </summary>
	public static class ConstantsDatabaseDataType
	{
		/// <summary>
		/// DateTime cannot be a compile-time constant, so both bounds are read once from
		/// SqlDateTime here, before any member of the class is first used.
		/// </summary>
		static ConstantsDatabaseDataType()
		{
			SqlDateTime value = SqlDateTime.MinValue;
			// Value turns the SqlDateTime bounds into plain DateTime values, the range a SQL
			// Server datetime column accepts.
			DateTimeMin = value.Value;
			value = SqlDateTime.MaxValue;
			DateTimeMax = value.Value;
		}

		/// <summary>
		/// Constant representing the Minimum date value supported by SqlDateTime (SELECT CAST('17530101' AS DATETIME))
		/// </summary>
		public static DateTime DateTimeMin;

		/// <summary>
		/// Constant representing the Maximum date value supported by SqlDateTime (SELECT CAST('99991231' AS DATETIME))
		/// </summary>
		public static DateTime DateTimeMax;

		/// <summary>
		/// Constant representing the maximum value for a SQL double
		/// </summary>
		public const double DoubleMax = 99999999.999;

		/// <summary>
		/// Constant representing the minimum value for a SQL double
		/// </summary>
		public const double DoubleMin = -99999999.999;

		/// <summary>
		/// Constant representing the maximum value for a SQL numeric
		/// </summary>
		public const int NumericMax = Int32.MaxValue;

		/// <summary>
		/// Constant representing the minimum value for a SQL numeric
		/// </summary>
		public const int NumericMin = Int32.MinValue;

		/// <summary>
		/// Constant representing the maximum length (precision) of a SQL numeric
		/// </summary>
		public const int MaxNumericLength = 12;

		/// <summary>
		/// Constant representing the maximum scale of a SQL numeric
		/// </summary>
		public const int MaxNumericScale = 3;

		/// <summary>
		/// string representation of the DECIMAL sql datatype used in code first table creation
		/// </summary>
		public const string SqlDecimalDeclaration = "DECIMAL(11,3)";
	}
}
