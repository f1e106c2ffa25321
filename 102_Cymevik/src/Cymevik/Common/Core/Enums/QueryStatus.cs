/*
 * States of a query: Opened, Resolved and Closed, numbered 1 to 3; NotSet is zero.
 */
using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	public enum QueryStatus
	{
		[Display(Name = "Not Set")]
		NotSet = 0,

		[Display(Name = "Opened")]
		Opened = 1,

		[Display(Name = "Resolved")]
		Resolved = 2,

		[Display(Name = "Closed")]
		Closed = 3
	}
}
