using System.ComponentModel.DataAnnotations;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Common.Core.Enums
{
	/// <summary>Identifies the status of subject encounter data entry, e.g. whether or not the
	/// subject needs to complete a particular encounter (interval), the encounter is missing, or
	/// it is complete.</summary>
	/// <remarks>
	/// Although we use IntervalEncounterStatus in a variable groups next interval computation, the 
	/// SubjectEncounterStatus used in the to do list computation post variable group updates.
	/// </remarks>
	public enum IntervalEncounterStatus
	{
		[Display(Name="Incomplete")]
		Incomplete = 0,

		[Display(Name="Complete")]
		Complete = 1,
		
		[Display(Name="Unknown")]
		Unknown = 2,

		/// <summary>
		/// NotSet is 99, so an unassigned value reads as Incomplete (0), not NotSet.
		/// </summary>
		[Display(Name="Not Set")]
		NotSet = 99,

		/// <summary>
		/// Values 100 to 106 describe schedule and subject states, kept apart from the data-entry
		/// states 0 to 2.
		/// </summary>
		[Display(Name="Not Due Yet")]
		NotDue = 100,

		[Display(Name="Due Now")]
		Due = 101,

		[Display(Name="Passed Status")]
		Passed = 102,

		[Display(Name="Failed Status")]
		Failed = 103,

		[Display(Name="Deceased Status")]
		Deceased = 104,

		[Display(Name="Discontinued Status")]
		Discontinued = 105,

		[Display(Name="Missed Encounter")]
		Missed = 106
	}
}
