/*
 * Categories of error, numbered 0 to 8 with NotSet as zero. Several Display names are unspaced
 * exception-style identifiers, such as ConcurrencyException, while others are spaced phrases.
 */
using System.ComponentModel.DataAnnotations;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Common.Core.Errors
{
	public enum ErrorType
	{
		[Display(Name="NotSet")]
		NotSet = 0,
		[Display(Name="DuplicateException")]
		Duplicate = 1,
		[Display(Name="ConcurrencyException")]
		Concurrency = 2,
		[Display(Name="Business Conflict")]
		Conflict = 3,
		[Display(Name="UnAuthorizedAccessException")]
		NotAuthorized = 4,
		[Display(Name="Not Found")]
		NotFound = 5,
		[Display(Name="ConfigurationErrorsException")]
		ServerConfiguration = 6,
		[Display(Name="UnexpectedError")]
		UnexpectedError = 7,
		[Display(Name="Validation Error")]
		Validation = 8
	}
}
