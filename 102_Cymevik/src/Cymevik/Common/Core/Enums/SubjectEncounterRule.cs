using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	/// <summary>
	/// Never is 0, so an unassigned rule reads as Never until it is set.
	/// </summary>
	public enum SubjectEncounterRule
	{
		[Display(Name = "Never")]
		Never = 0,
		[Display(Name = "Always")]
		Always = 1,
		// If specify, subjects also having a column named 'SubjectEncounterRuleId'
		// in ProjectSubjectVariableValue tells us whether a subject is always, never
		// or not allowed to be viewed.
		[Display(Name = "Specify")]
		Specify = 2
	}
}
