/*
 * Names SQL object kinds such as tables, indexes, roles, procedures and patches; NotSet is zero.
 */
namespace CymeVik.Common.Core.Db
{
    public enum SqlObjectType
    {
        NotSet,
        Database,
        Function,
        Table,
        Index,
        Role,
        StoredProcedure,
        Type,
        Patch,
    }
}
