/*
 * How one encounter's history bears on another: not at all, by effective date, or by intersecting
 * encounter dates. None is zero.
 */
using System.ComponentModel.DataAnnotations;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Common.Core.Enums
{
	public enum HistoryTrackingType
	{
		[Display(Name="No historical tracking")]
		None = 0,
		[Display(Name="Effective Date of One Encounter Influences Another")]
		EffectiveDate = 1,
		[Display(Name="Intersecting Encounter Dates")]
		IntersectEncounters = 2
	}
}
