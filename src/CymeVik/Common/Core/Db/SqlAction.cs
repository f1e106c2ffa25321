/*
 * Names actions such as start, create, grant, execute, skip, error and complete; NotSet is zero.
 */
namespace CymeVik.Common.Core.Db
{
    public enum SqlAction
    {
        NotSet,
        Complete,
        Create,
        Error,
        Execute,
        Grant,
        Skip,
        Start,
    }
}
