/*
 * Keys for the WebApiError Details dictionary; with no explicit values, reordering them changes
 * their numbers.
 */
namespace CymeVik.Common.Core.Errors
{
    public enum WebApiErrorDetailKey
    {  
        Column,
        ForeignKeyTable, 
        Table,
        Exception, 
        Value, 
        Procedure,
        Line,
        Generic,
        MaxSeconds,
        MinimumPasswordLength,
        PasswordNonRepeatCount,
        Username,
    }
}
