/*
 * Lifecycle states of a project. NotSet is zero and has no Display attribute, unlike the other six
 * members.
 */
using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	public enum ProjectStatus
	{
		NotSet = 0,

		[Display(Name="Test")]
		Test = 1,

		[Display(Name="Data Collection")]
		DataCollection = 2,

		[Display(Name="Analysis")]
		Analysis = 3,

		[Display(Name = "Closed")]
		Closed = 4,

		[Display(Name="Hold")]
		Hold = 5,

		[Display(Name = "Cancelled")]
		Cancelled = 6
	}
}
