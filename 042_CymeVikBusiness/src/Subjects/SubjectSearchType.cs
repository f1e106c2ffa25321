/*
 * Defines a plain enum of five values, numbered zero through four by default.
 */
namespace CymeVik.Business.Subjects
{
    public enum SubjectSearchType
    {
        All,
        Due,
        Unknown,
        Incomplete,
        UnknownOrIncomplete
    }
}
