/*
 * Carries the details of one failed database call and turns them into a readable message. The
 * constructor records the error code, exception and table, and copies the stored procedure name
 * and line number when the exception is a SqlException. Column, Value and ForeignKeyTable are
 * never set here; callers assign them, and they must do so before calling ToString if the message
 * for that code uses them. ToString chooses a fixed or formatted message from the error code
 * alone.
 */
using System;
using System.Data.SqlClient;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Common.Core.Db
{
    /// <summary>
    /// Use the virtual toString() method to get a useful error message.
    /// The corresponding properties will be available if it helps.
    /// </summary>
    public class DatabaseError
    {
        public string Column { get; set; }

        public WebApiErrorCode Error { get; set; }

        public Exception Exception { get; set; }

        public string ForeignKeyTable { get; set; }

        public int? LineNumber { get; set; }

        public string StoredProcedure { get; set; }

        public string Table { get; set; }

        public string Value { get; set; }

        public DatabaseError(WebApiErrorCode error, Exception exception, string table)
        {
            Error = error;
            Exception = exception;
            Table = table;
            
            // The as-cast gives null for any other exception type or a null exception, so
            // StoredProcedure and LineNumber stay unset in those cases.
            var sqlException = exception as SqlException;

            if (sqlException != null)
            {
                StoredProcedure = sqlException.Procedure;
                LineNumber = sqlException.LineNumber;
            }
        }

        public override string ToString()
        {
            // Codes are tested one after another and the first match returns; codes with no
            // branch, such as None, Unknown or the password codes, fall through to the empty
            // string at the end.
            if (Error == WebApiErrorCode.ConcurrencyError)
            {
                return "Concurrency Error: The most likely reason for this is that another user changed data since the time you queried this record.";
            }
            if (Error == WebApiErrorCode.SqlCheckConstraint)
            {
                // string.Format renders null arguments as empty text, so a Column or Value that
                // was never assigned shows as empty parentheses rather than throwing.
                return string.Format("The value for field ({0}) in table ({1}) fails constraint ({2}).",
                    Column, Table, Value);
            }
            if (Error == WebApiErrorCode.SqlDataInUse)
            {
                return "This record cannot be deleted because it is referenced by another record in the system.";
            }
            if (Error == WebApiErrorCode.SqlDuplicateKey)
            {
                return string.Format("The value ({0}) for ({1}) in entity ({2}) must be unique.",
                    Value, Column, Table);
            }
            if (Error == WebApiErrorCode.SqlDuplicatePrimaryKey)
            {
                return string.Format(
                    "Concurrency Error: The most likely reason for this is that another user added data since the time you queried this record (table: ({0}), value: ({1}).",
                    Table, Value);
            }
            if (Error == WebApiErrorCode.SqlForeignKeyDeleteViolation)
            {
                return string.Format("This record ({0}) cannot be deleted because it is referenced by a ({1}) record.",
                    Table, ForeignKeyTable);
            }
            if (Error == WebApiErrorCode.SqlForeignKeyViolation)
            {
                return string.Format("This record ({0}) must have a corresponding reference to a ({1}) record.", Table,
                    ForeignKeyTable);
            }
            if (Error == WebApiErrorCode.SqlGenericError)
            {
                return "Unexpected database error.";
            }
            if (Error == WebApiErrorCode.SqlInvalidData)
            {
                return string.Format("The data was invalid.");
            }
            if (Error == WebApiErrorCode.SqlInvalidDataForType)
            {
                return string.Format("The value ({0}) is not in the correct form for its data type.", Value);
            }
            if (Error == WebApiErrorCode.SqlNullInNotNullField)
            {
                return string.Format("This record ({0}) must have a value for ({1}).", Table, Column);
            }
            // Every code without its own message ends here and gets an empty string, not null.
            return "";
        }
    }
}
