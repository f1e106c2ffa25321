using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	/// <summary>
	/// ColumnTypeEnum is used to assign special negative ranged Ids to normal systems like
	/// Encounter and ProjectSubject.
	/// </summary>
	public enum ColumnTypeEnum
	{
		/// <summary>
		/// The values are negative so they stay apart from ordinary positive ids.
		/// </summary>
		[Display(Name = "Normal Variable")]
		NormalVariable = -100,

		[Display(Name = "Calculated Variable")]
		CalculatedVariable = -200
	}
}
