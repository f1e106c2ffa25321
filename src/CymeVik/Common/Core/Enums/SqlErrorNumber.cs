/*
 * SQL Server error numbers for duplicate keys, foreign key conflicts and nulls in non-null
 * columns.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum SqlErrorNumber
    {
        DuplicateKey = 2627,
        ForeignKeyViolation = 547,
        NullInNotNullField = 515
    }
}
