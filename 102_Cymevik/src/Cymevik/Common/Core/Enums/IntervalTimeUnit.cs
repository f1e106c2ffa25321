/*
 * Units for interval lengths. Days is zero, so an unassigned field reads as Days.
 */
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	public enum IntervalTimeUnit
	{
		[Display(Name="Days")]
		Days = 0,
		[Display(Name="Weeks")]
		Weeks = 1,
		[Display(Name="Months")]
		Months = 2,
		[Display(Name="Years")]
		Years = 3
	}
}
