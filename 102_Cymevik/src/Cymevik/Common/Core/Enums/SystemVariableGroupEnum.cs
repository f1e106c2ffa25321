using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	/// <summary>
	/// These use the same negative range as ColumnTypeEnum, with ProjectSubjectVariables at -150
	/// between the other two. There is no zero member, so an unassigned value matches none of them.
	/// </summary>
	public enum SystemVariableGroupEnum
	{
		/// <summary>Enumerator when working with Subjects</summary>
		[Display(Name="Subject Variables")]
		SubjectVariables = -100,
		/// <summary>Enumerator used when working with ProjectSubjects</summary>
		[Display(Name="Project Subject Variables")]
		ProjectSubjectVariables = -150,
		/// <summary>Enumerator used when working with Encounters.  Encounter based locking hierarchies are rare, so even though we are creating enumerators here,
		/// we don't expect to use them very much.
		/// </summary>
		[Display(Name="Encounter Variables")]
		EncounterVariables = -200
	};
}
