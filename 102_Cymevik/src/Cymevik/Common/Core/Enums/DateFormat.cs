/*
 * Sets the order of day and month in dates. NotSet (0) is the default when no order is given.
 */
using System.ComponentModel.DataAnnotations;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Common.Core.Enums
{
	public enum DateFormat
	{
		[Display(Name="Not Set")]
		NotSet = 0,
		[Display(Name="Month / Day / Year")]
		MonthDayYear = 1,
		[Display(Name="Day / Month / Year")]
		DayMonthYear = 2
	}
}
