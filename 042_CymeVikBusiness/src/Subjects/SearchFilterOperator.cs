/*
 * Holds comparison operators; NotSet is 0, the default.
 */
namespace CymeVik.Business.Subjects
{
	public enum SearchFilterOperator
	{
		NotSet,
			Equals,
			NotEquals,
			LessThan,
			LessThanOrEquals,
			GreaterThan,
			GreaterThanOrEquals,
			IsNull,
			IsNotNull
	}
}
