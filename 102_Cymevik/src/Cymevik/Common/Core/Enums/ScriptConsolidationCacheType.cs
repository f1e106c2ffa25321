/*
 * Cache kinds for script consolidation. Their values are implicit (0, 1, 2), so reordering the
 * members changes their numbers.
 */
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	public enum ScriptConsolidationCacheType
	{
		[Display(Name="Variable Group")]
		VariableGroups,
		[Display(Name="Project Subject Script")]
		ProjectSubjecExpression,
		[Display(Name="Interval Expression")]
		IntervalExpression
	}
}
