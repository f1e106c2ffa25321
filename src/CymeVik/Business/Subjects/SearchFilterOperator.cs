namespace CymeVik.Business.Subjects
{
    /// <summary>
    /// Comparison operator of a subject search filter.
    /// </summary>
    public enum SearchFilterOperator
    {
        /// <summary>
        /// NotSet, value 0, means no operator; IsNull and IsNotNull take no comparison value.
        /// </summary>
        NotSet = 0,
        Equals = 1,
        NotEquals = 2,
        LessThan = 3,
        LessThanOrEquals = 4,
        GreaterThan = 5,
        GreaterThanOrEquals = 6,
        IsNull = 7,
        IsNotNull = 8
    }
}
