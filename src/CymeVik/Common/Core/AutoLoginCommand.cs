/*
 * Defines four automatic login actions; NotSet is first, so it is the default zero value.
 */
namespace CymeVik.Common.Core
{
	public enum AutoLoginCommand {
		NotSet
		, SubjectLogin
		, SubjectLoginResetPassword
		, ResetPassword
	}
}
