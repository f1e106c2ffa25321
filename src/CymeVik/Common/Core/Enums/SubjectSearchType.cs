/*
 * Lists the ways a subject search can be keyed; NotSet is zero.
 */
namespace CymeVik.Common.Core.Enums
{
	public enum SubjectSearchType
	{
		NotSet = 0,
		ReferenceId,
		ProjectSpecificId,
		LastNameFirstName
	}
}
