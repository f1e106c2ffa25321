/*
 * Names the actions and results of SQL work: start, create, grant, execute, skip, complete and
 * error. NotSet is zero, the default of any unassigned field.
 */
using System.ComponentModel.DataAnnotations;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Common.Core.Db
{
	public enum SqlAction
	{
		[Display(Name="Not Set")]
		NotSet = 0,

		[Display(Name="Complete")]
		Complete = 1,

		[Display(Name="Create")]
		Create = 2,

		[Display(Name="Error")]
		Error = 3,

		[Display(Name="Execute")]
		Execute = 4,

		[Display(Name="Grant")]
		Grant = 5,

		[Display(Name="Skip")]
		Skip = 6,

		[Display(Name="Start")]
		Start = 7
	}
}
