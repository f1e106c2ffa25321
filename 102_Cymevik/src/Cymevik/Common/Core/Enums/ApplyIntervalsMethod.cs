using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	/// <summary>
	/// Indicates how the interval should be applied when an encounter date has been entered.
	/// </summary>
	public enum ApplyIntervalsMethod
	{
		/// <summary>
		/// DoNotApply is 0, so an unset value leaves the intervals unapplied.
		/// </summary>
		[Display(Name = "Do Not Apply")]
		DoNotApply = 0,

		[Display(Name = "Data Set Intervals")]
		DataSetIntervals = 1
	}
}
