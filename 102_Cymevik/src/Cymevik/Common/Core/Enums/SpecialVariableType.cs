using System.ComponentModel.DataAnnotations;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Common.Core.Enums
{
	/// <summary>Identifies commonly used variable types like a subjects</summary>
	public enum SpecialVariableType
	{
		/// <summary>
		/// DeathDate is 0, so an unassigned value reads as DeathDate.
		/// </summary>
		[Display(Name = "Death Date")]
		DeathDate = 0,
		[Display(Name = "Discontinuation")]
		Discontinuation = 1
	}
}
