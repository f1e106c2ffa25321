namespace CymeVik.Business.Subjects
{
    /// <summary>
    /// Kind of subject search.
    /// </summary>
    public enum SubjectSearchType
    {
        /// <summary>
        /// All, value 0, is the default search.
        /// </summary>
        All = 0,
        Due = 1,
        Unknown = 2,
        Incomplete = 3,
        UnknownOrIncomplete = 4
    }
}
