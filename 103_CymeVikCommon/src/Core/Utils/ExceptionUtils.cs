using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using NLog;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;

namespace CymeVik.Common.Core.Utils
{
    /// <summary>
    /// Exception utility methods, particularly stack trace handling for presentation
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
    public static class ExceptionUtils
    {
        #region Fields

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        #endregion Fields
        
        #region Static Methods

        /// <summary>
        /// Format the stack trace for presentation in plain text
        /// </summary>
        /// <param name="exception">Exception</param>
        /// <returns>stack trace string</returns>
        public static string FormatStackTraceForDisplay(Exception exception)
        {
            return FormatStackTraceForDisplay(null, exception);
        }

        /// <summary>
        /// Format the stack trace for presentation in plain text
        /// </summary>
        /// <param name="message">optional message</param>
        /// <param name="exception">Exception</param>
        /// <returns>stack trace string</returns>
        public static string FormatStackTraceForDisplay(string message, Exception exception)
        {
            var stackTrace = "";
            var exceptionMessage = string.Empty;
            if (message != null)
            {
                exceptionMessage = "[" + message + "]" + Environment.NewLine;
            }
            // Reads exception.Message before the null check in the loop, so a null exception
            // throws here.
            exceptionMessage = exceptionMessage + "[" + exception.Message + "]";
            while (exception != null)
            {
                stackTrace = stackTrace + Environment.NewLine + exceptionMessage + Environment.NewLine;
                stackTrace = stackTrace + exception.StackTrace + Environment.NewLine;
                exception = exception.InnerException;
                exceptionMessage = exception == null ? string.Empty : "[" + exception.Message + "]";
            }
            return stackTrace;
        }

        /// <summary>
        /// Format the stack trace for presentation in HTML
        /// </summary>
        /// <param name="exception">Exception</param>
        /// <returns>stack trace string</returns>
        public static string FormatStackTraceForHtml(Exception exception)
        {
            var stackTrace = string.Empty;
            while (exception != null)
            {
                stackTrace = stackTrace + "<br/>[" + System.Net.WebUtility.HtmlEncode(exception.Message) + "]<br/>";
                stackTrace = stackTrace + exception.StackTrace + "<br/>";
                exception = exception.InnerException;
            }
            // Runs after the <br/> tags are added, so each newline inside a stack trace also
            // breaks the line.
            stackTrace = stackTrace.Replace("\n", "<br/>");
            return stackTrace;
        }

        /// <summary>
        /// Determines whether the change conflict exception contains a ConflictOcurred status, and returns
        /// the appropriate error message if so.
        /// </summary>
        /// <param name="changeConflictException"></param>
        /// <returns></returns>
        public static CymeVikError GetDatabaseError(ChangeConflictException changeConflictException)
        {
           return ErrorDefinition.Legacy.ConcurrencyError.ToError(changeConflictException);
        }

        /// <summary>
        /// Given an exception, gets an error message from it based on its details.
        /// If exception is not one that we recognized, returns null
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static CymeVikError GetDatabaseError(Exception exception)
        {
            var inspectedException = exception;
            while (inspectedException != null)
            {
                // Walks inward and handles only the first SQL or conflict exception found; outer
                // wrappers are ignored.
                if (inspectedException is SqlException)
                {
                    return GetDatabaseError(inspectedException as SqlException);
                }

                if (inspectedException is ChangeConflictException)
                {
                    return GetDatabaseError(inspectedException as ChangeConflictException);
                }
                inspectedException = inspectedException.InnerException;
            }
            return null;
        }

        #region Orcas Was Changed To This:

        private static CymeVikError GetDatabaseError(SqlException sqlException)
        {
            /*
             * 52 - sp_createdb, sp_renamedb: DDL error ''%.*ls''. 
             * DROP DATABASE: Cannot drop database ''%.*ls'' because it is currently in use.
             */
            if (sqlException.State == 52)
            {
                return ErrorDefinition.Legacy.SqlDataInUse.ToError(sqlException);
            }

            /*
             * 76 - relop_read: Cannot use pseudo-time in date operations.
             * Deadlock generated during an outer/semi loop leaf level scan
             */
            if (sqlException.State == 76)
            {
                return ErrorDefinition.Legacy.ConcurrencyError.ToError(sqlException);
            }

            /*
             * 78 - diFlushEntries: Unadvertised control table record encountered, xdesid = %S_XACTID.
             * Flushing cached BMAP pages for table ID '%.*ls' in index ID %d in database ID %d.
             * Cause: The flush of known BMAP pages failed. BMAP could not be cleared for insertion into %S_MSG on the server's tempdb.  Possible causes are a hardware error or the server running out of resources (usually, memory).
             */
            if (sqlException.State == 78)
            {
                var table = GetTableFromMessage(sqlException.Message);
                var value = GetValueForUniquenessViolation(sqlException.Message);
                return ErrorDefinition.Legacy.SqlDuplicatePrimaryKey.ToError(sqlException, table, value);
            }

            if (sqlException.State == 94)
            {
                return ErrorDefinition.Legacy.SqlInvalidData.ToError(sqlException);
            }

            if (sqlException.State == 100)
            {
                // Logged only; there is no return, so it falls through to the number checks and
                // then the generic error.
                Logger.FatalException(sqlException.Message, sqlException);
            }

            /*
             * Error 245 - {invalid data type}:
             * Conversion failed when converting the varchar value '{value}' to data type {data type}.	
             */
            if (sqlException.Number == 245)
            {
                var value = GetValueFromInvalidDataMessage(sqlException.Message);
                return ErrorDefinition.Legacy.SqlInvalidDataForType.ToError(sqlException, value);
            }

            /*
             * Error 515 - NullConstraint:
             * Cannot insert the value NULL into column '{column_name}', table '{table_name}'; 
             * column does not allow nulls. {insert/update} fails.
             */
            if (sqlException.Number == 515)
            {
                var table = GetTableFromMessage(sqlException.Message);
                var column = GetColumnFromMessage(sqlException.Message);
                return ErrorDefinition.Legacy.SqlNullInNotNullField.ToError(sqlException, table, column);
            }

            /*
             * Error 547 - ForeignKeyViolation:
             * The statement {insert/delete/update} conflicted with the {foreign key constraint/check constraint} {name}.
             * The conflict occurred in database "{database}", table "{table}", {column 'column_name'}.
             *
             * Error 547 -  CheckConstraintViolation:
             * The INSERT statement conflicted with the CHECK constraint 'ckx_PhantomBRef_ValueSqlType'. 
             * The conflict occurred in database 'StudyFiler', table 'dbo.PhantomBRef', column 'ValueSqlType'. 
             */
            if ((sqlException.State == 52) || (sqlException.Number == 547))
            {
                // Foreign keys are told apart by the "FK_" name prefix; names of the form
                // FK_Child_Parent give the two tables.
                if (sqlException.Message.Contains("FK_"))
                {
                    var tables = GetTablesFromForeignKeyName(sqlException.Message);
                    if (sqlException.Message.Contains("DELETE"))
                    {
                        // For a DELETE the two table arguments are given in reverse order, because
                        // the referencing table is what blocks the delete.
                        return new CymeVikError(ErrorDefinition.Legacy.SqlForeignKeyDeleteViolation, sqlException, tables[1], tables[0]);
                    }
                    return ErrorDefinition.Legacy.SqlForeignKeyViolation.ToError(sqlException, tables[0], tables[1]);
                }
                var table = GetTableFromMessage(sqlException.Message);
                var column = GetColumnFromMessage(sqlException.Message);
                var checkConstraint = GetCheckConstraintFromMessage(sqlException.Message);
                return ErrorDefinition.Legacy.SqlCheckConstraint.ToError(sqlException, table, column, checkConstraint);
            }

            /*
             * Error 2627 - PrimaryKeyViolation:
             * Attempt to insert duplicate key row in {unique index} object 'PK_UserNote' with unique index '_O_C_L_p_KILL_UserNote_5_1855966004__K1'. 
             * The duplicate key value is (6).
             * 
             * Error 2627 - UniqueKeyViolation:
             * Attempt to insert duplicate key row in {unique index/constraint} object 'AK_CfgProc_KeyColumns' with unique index 'AK_CfgProc_KeyColumns_KeyColumns'. 
             * The duplicate key value is (CfgProperty_CfgPropertyName, CfgProperty_Value_Value).
             */
            if (sqlException.Number == 2627)
            {
                var table = GetTableFromMessage(sqlException.Message);
                var value = GetValueForUniquenessViolation(sqlException.Message);
                if (sqlException.Message.Contains("PK_"))
                {
                    return ErrorDefinition.Legacy.SqlDuplicatePrimaryKey.ToError(sqlException, table, value);
                }
                var columns = GetKeyColumnsFromMessage(sqlException.Message);
                // The uniqueness value is taken before the columns are reduced, so it can still
                // list both key values.
                columns = ReduceColumnsForUser(columns);
                return ErrorDefinition.Legacy.SqlDuplicateKey.ToError(sqlException, table, columns, value);
            }

            // Error numbers not handled above always map to the generic SQL error.
            return new CymeVikError(ErrorDefinition.Legacy.SqlGenericError, sqlException);
        }

        #endregion Orcas Was Changed To This:
        
        /// <summary>
        /// Finds the inner most exception.
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static Exception GetInnerMostException(this Exception exception)
        {
            var inner = exception;
            // A null exception throws NullReferenceException here.
            while (inner.InnerException != null)
            {
                inner = inner.InnerException;
            }
            return inner;
        }

        /// <summary>
        /// Gets the real exception from the first cymevik exception. No exception buble up without
        /// being wrapped into a CymeVik exception, so we need 
        /// to find the first non cymevik exception.
        /// </summary>
        /// <param name="e">The e.</param>
        /// <returns></returns>
        public static Exception GetRealException(CymeVikException e)
        {
            Exception innerException = e;
            // Returns null if the chain holds only CymeVikException instances.
            while (innerException is CymeVikException)
            {
                innerException = innerException.InnerException;
            }

            return innerException;
        }

        /// <summary>
        /// Returns an exception for any time we come across an unsupported enum value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Exception GetUnsupportedEnumValueException(object value)
        {
            var type = value.GetType();
            // Used for enums; for a non-enum value, Enum.GetName throws ArgumentException.
            var name = System.Enum.GetName(type, value);
            return new Exception("Unsupported " + type.Name + ": " + name);
        }
        #endregion Static Methods

        #region Support Methods

        
        private static string GetCheckConstraintFromMessage(string message)
        {
            // e.g. CHECK constraint "ckx_PhantomBRef_ValueSqlType"
            var checkConstraintMatcher = Regex.Matches(message, "CHECK constraint \"(\\w{1,128}?)\"");
            if (checkConstraintMatcher.Count > 0 && checkConstraintMatcher[0].Groups.Count >= 2)
                return checkConstraintMatcher[0].Groups[1].Value;

            return null;
        }

        private static string GetColumnFromMessage(string message)
        {
            // e.g. column 'ValueSqlType'. 
            var columnMatcher = Regex.Matches(message, "column '(\\w{1,128}?)'");
            if (columnMatcher.Count > 0 && columnMatcher[0].Groups.Count >= 2)
                return columnMatcher[0].Groups[1].Value;

            return null;
        }

        private static string GetKeyColumnsFromMessage(string message)
        {
            // e.g. 'AK_CfgProc_KeyColumns_CfgProperty_CfgPropertyName_CfgProperty_Value_Value';
            var tableMatcher = Regex.Matches(message, "'AK_\\w{1,128}?_(\\w{1,128}?)'");
            if (tableMatcher.Count > 0 && tableMatcher[0].Groups.Count >= 2)
                return tableMatcher[0].Groups[1].Value.Replace("_", ", ");

            return null;
        }

        private static IList<string> GetTablesFromForeignKeyName(string message)
        {
            // Both entries stay null when there is no match; callers index [0] and [1] without a
            // check.
            var tables = new string[2];
            // e.g. "FK_DIOColumn_DIOPhantomB"
            var tableMatcher = Regex.Matches(message, "\"FK_(\\w{1,128}?)_(\\w{1,128}?)\"");
            if (tableMatcher.Count > 0)
            {
                tables[0] = (tableMatcher[0].Groups.Count >= 2) ? tableMatcher[0].Groups[1].Value : null;
                tables[1] = (tableMatcher[0].Groups.Count >= 3) ? tableMatcher[0].Groups[2].Value : null;
            }

            return tables;
        }

        private static string GetTableFromMessage(string message)
        {
            // e.g. dbo.PhantomBRef
            var tableMatcher = Regex.Matches(message, "dbo[.](\\w{1,128}?)\\b");
            if (tableMatcher.Count > 0 && tableMatcher[0].Groups.Count >= 2)
                return tableMatcher[0].Groups[1].Value;

            return null;
        }

        private static string GetValueFromInvalidDataMessage(string message)
        {
            // Conversion failed when converting the varchar value '14ecb94fa89e4ef2b2ba3d18160398e8' to data type bigint.
            var tableMatcher = Regex.Matches(message, "'(\\w{1,128}?)'");
            if (tableMatcher.Count > 0 && tableMatcher[0].Groups.Count >= 2)
                return tableMatcher[0].Groups[1].Value;

            return null;
        }

        private static string GetValueForUniquenessViolation(string message)
        {
            // Takes the first parenthesised group of word characters, commas and spaces, e.g.
            // "(6)" gives "6".
            var valueMatcher = Regex.Matches(message, "[(]([\\w,\\s]+?)[)]");
            if (valueMatcher.Count > 0 && valueMatcher[0].Groups.Count >= 2)
                return valueMatcher[0].Groups[1].Value;
            return null;
        }

        private static string ReduceColumnsForUser(string columns)
        {
            // This one exact column pair is shown to the user as ReferenceId alone; any other list
            // is left as it is.
            return columns == "ReferenceId, CustomerId" ? "ReferenceId" : columns;
        }

        #endregion Support Methods
    }
}
