/*
 * Kinds of query: out of range, missing or other. NotSet is the zero default.
 */
using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	public enum QueryType
	{
		[Display(Name = "Not Set")]
		NotSet = 0,
		[Display(Name = "Out of Range")]
		OutOfRange = 1,
		[Display(Name = "Missing")]
		Missing = 2,
		[Display(Name = "Other")]
		Other = 3
	}
}
