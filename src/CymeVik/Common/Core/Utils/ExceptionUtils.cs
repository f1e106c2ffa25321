/*
 * Turns exceptions into text for logs or HTML pages and maps database failures to DatabaseError
 * results. GetDatabaseError walks an exception's inner chain to the first SqlException or
 * ChangeConflictException and passes it to a typed overload. The SqlException overload picks an
 * ErrorDefinition.Legacy entry and a ValidationMessage key from the error's number or state, and
 * uses the regex helpers to pull table, column, constraint and key names out of the server's
 * message text. The remaining helpers walk inner exceptions or build an exception for an enum
 * value the caller does not handle.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Validation;
using System.Text.RegularExpressions;

namespace CymeVik.Common.Core.Utils
{
    public static class ExceptionUtils
    {
        public static string FormatStackTraceForDisplay(System.Exception exception)
        {
            return FormatStackTraceForDisplay(null, exception);
        }

        /// <summary>
        /// The exception must not be null, because its Message is read before the loop starts. For
        /// message "m" and an exception with one inner exception, the result is a newline, "[m]",
        /// newline, "[outer]", newline, the outer stack trace and newline, then a newline,
        /// "[inner]", newline, the inner stack trace and newline.
        /// </summary>
        public static string FormatStackTraceForDisplay(string message, System.Exception exception)
        {
            var stackTrace = "";
            var exceptionString = string.Empty;
            if (message != null)
            {
                exceptionString = "[" + message + "]" + System.Environment.NewLine;
            }
            exceptionString = exceptionString + "[" + exception.Message + "]";
            while (exception != null)
            {
                stackTrace = stackTrace + System.Environment.NewLine + exceptionString + System.Environment.NewLine;
                stackTrace = stackTrace + exception.StackTrace + System.Environment.NewLine;
                exception = exception.InnerException;
                // The optional caller message only prefixes the outermost block; every later block
                // starts with its own bracketed message, or is empty once the chain ends.
                exceptionString = (exception == null) ? string.Empty : "[" + exception.Message + "]";
            }
            return stackTrace;
        }

        /// <summary>
        /// Each message is HTML-encoded, bracketed and surrounded by breaks, then followed by its
        /// stack trace. The final Replace turns the line feeds inside the stack traces into
        /// &lt;br/&gt;. A null exception gives an empty string.
        /// </summary>
        public static string FormatStackTraceForHtml(System.Exception exception)
        {
            var stackTrace = string.Empty;
            while (exception != null)
            {
                stackTrace = stackTrace + "<br/>[" + System.Net.WebUtility.HtmlEncode(exception.Message) + "]<br/>";
                stackTrace = stackTrace + exception.StackTrace + "<br/>";
                exception = exception.InnerException;
            }
            stackTrace = stackTrace.Replace("\n", "<br/>");
            return stackTrace;
        }

        /// <summary>
        /// Checks the exception and then each inner exception in turn, so the outermost
        /// SqlException or ChangeConflictException wins. Returns null when neither type is in the
        /// chain, including when the argument is null.
        /// </summary>
        public static DatabaseError GetDatabaseError(System.Exception exception)
        {
            var realEx = exception;
            while (realEx != null)
            {
                var sqlException = realEx as SqlException;
                if (sqlException != null)
                {
                    return GetDatabaseError(sqlException);
                }
                var changeConflictException = realEx as ChangeConflictException;
                if (changeConflictException != null)
                {
                    return GetDatabaseError(changeConflictException);
                }
                realEx = realEx.InnerException;
            }
            return null;
        }

        public static DatabaseError GetDatabaseError(ChangeConflictException changeConflictException)
        {
            var error = ErrorDefinition.Legacy.ConcurrencyError.ToError(changeConflictException);
            var validationMessage = new ValidationMessage("Concurrency.Generic");
            return new DatabaseError { Message = changeConflictException.Message, CymeVikError = error, ValidationMessage = validationMessage };
        }

        private static DatabaseError GetDatabaseError(SqlException sqlException)
        {
            // With a stored procedure the text names it and its line, and includes the server
            // message twice; without one it is a short prefix plus the message.
            var message = string.IsNullOrEmpty(sqlException.Procedure)
                ? $"Encounter SQL Error: {sqlException.Message}"
                : $"Encountered SQL Error {sqlException.Message} executing stored procedure: {sqlException.Procedure}, on line number: {sqlException.LineNumber}. Error Message: {sqlException.Message}";
            
            // The branches are tested in order, so state checks take precedence over later number
            // checks. For example, an error with state 78 and number 2627 takes the state 78
            // branch and never reaches the number 2627 branch below.
            if (sqlException.Number == -2 || sqlException.Number == 1205 || sqlException.Number == 229)
                // deadlock - Transaction (Process ID 94) was deadlocked on lock resources with another process and has been chosen as the deadlock victim. Rerun the transaction.
            {
                var error = ErrorDefinition.Legacy.SqlDatabaseError.ToError(sqlException);
                // Only this key carries the error number and the built message as extra arguments;
                // the other validation messages are bare keys.
                var validationMessage = new ValidationMessage("Sql.DatabaseError", sqlException.Number, message);
                return new DatabaseError { Message = message, CymeVikError = error, ValidationMessage = validationMessage };
            }
            else if (sqlException.State == 52)
            {
                var error = ErrorDefinition.Legacy.SqlDataInUse.ToError(sqlException);
                var validationMessage = new ValidationMessage("Sql.ForeignKeyViolation");
                return new DatabaseError { Message = message, CymeVikError = error, ValidationMessage = validationMessage };
            }
            else if (sqlException.State == 76)
            {
                var error = ErrorDefinition.Legacy.ConcurrencyError.ToError(sqlException);
                var validationMessage = new ValidationMessage("Concurrency.Generic");
                return new DatabaseError { Message = message, CymeVikError = error, ValidationMessage = validationMessage };
            }
            else if (sqlException.State == 78)
            {
                // Both values come from the message text and are null when their pattern is not
                // found.
                var table = GetTableFromMessage(sqlException.Message);
                var keyValue = GetValueForUniquenessViolation(sqlException.Message);
                var error = ErrorDefinition.Legacy.SqlDuplicatePrimaryKey.ToError(sqlException, table, keyValue);
                var validationMessage = new ValidationMessage("Sql.DuplicateKey");
                return new DatabaseError { Message = message, CymeVikError = error, ValidationMessage = validationMessage };
            }
            if (sqlException.State == 94)
            {    // Conversion failed when converting the varchar value ...
                var error = ErrorDefinition.Legacy.SqlInvalidData.ToError(sqlException);
                var validationMessage = new ValidationMessage("Sql.InvalidData");
                return new DatabaseError { Message = message, CymeVikError = error, ValidationMessage = validationMessage };
            }
            else if (sqlException.Number == 245)
            {
                // Picks the first single-quoted run of word characters in the message.
                var value = GetValueFromInvalidDataMessage(sqlException.Message);
                var error = ErrorDefinition.Legacy.SqlInvalidDataForType.ToError(sqlException, value);
                var validationMessage = new ValidationMessage("Sql.InvalidData");
                return new DatabaseError { Message = message, CymeVikError = error, ValidationMessage = validationMessage };
            }

            else if (sqlException.Number == 515)
            {
                var tablename = GetTableFromMessage(sqlException.Message);
                var colname = GetColumnFromMessage(sqlException.Message);
                var error = ErrorDefinition.Legacy.SqlNullInNotNullField.ToError(sqlException, tablename, colname);
                var validationMessage = new ValidationMessage("Sql.NullInNotNullField");
                return new DatabaseError { Message = message, CymeVikError = error, ValidationMessage = validationMessage };
            }

            else if (sqlException.State == 52 || sqlException.Number == 547)
            {
                var validationMessage = new ValidationMessage("Sql.ForeignKeyViolation");

                // A message that names an "FK_" constraint is reported as a foreign key problem
                // with two table names. Any other message in this branch is treated as a check
                // constraint failure.
                if (sqlException.Message.Contains("FK_"))
                {
                    var tableNames = GetTablesFromForeignKeyName(sqlException.Message);
                    CymeVikError error;
                    // For a DELETE the table names are passed in reverse order compared with the
                    // insert or update case below.
                    if (sqlException.Message.Contains("DELETE"))
                    {
                        error = new CymeVikError(ErrorDefinition.Legacy.SqlForeignKeyDeleteViolation, sqlException, tableNames[1], tableNames[0]);
                        return new DatabaseError { Message = message, CymeVikError = error, ValidationMessage = validationMessage };
                    }
                    else
                        error = ErrorDefinition.Legacy.SqlForeignKeyViolation.ToError(sqlException, tableNames[0], tableNames[1]);
                    return new DatabaseError { Message = message, CymeVikError = error, ValidationMessage = validationMessage };
                }
                else
                {
                    var tablename = GetTableFromMessage(sqlException.Message);
                    var colname = GetColumnFromMessage(sqlException.Message);
                    var checkConstraint = GetCheckConstraintFromMessage(sqlException.Message);
                    var error = ErrorDefinition.Legacy.SqlCheckConstraint.ToError(sqlException, tablename, colname, checkConstraint);
                    return new DatabaseError { Message = message, CymeVikError = error, ValidationMessage = validationMessage };
                }
            }
            else if (sqlException.Number == 2627)
            {
                var validationMessage = new ValidationMessage("Sql.DuplicateKey");
                var table = GetTableFromMessage(sqlException.Message);
                var keyValue = GetValueForUniquenessViolation(sqlException.Message);

                // A "PK_" name gives a primary key error. Otherwise the key columns are read from
                // an "AK_" name and passed through ReduceColumnsForUser.
                if (sqlException.Message.Contains("PK_"))
                {
                    var error = ErrorDefinition.Legacy.SqlDuplicatePrimaryKey.ToError(sqlException, table, keyValue);
                    return new DatabaseError { Message = message, CymeVikError = error, ValidationMessage = validationMessage };
                }
                else
                {
                    var keyColumns = GetKeyColumnsFromMessage(sqlException.Message);
                    keyColumns = ReduceColumnsForUser(keyColumns);

                    var error = ErrorDefinition.Legacy.SqlDuplicateKey.ToError(sqlException, table, keyColumns, keyValue);
                    return new DatabaseError { Message = message, CymeVikError = error, ValidationMessage = validationMessage };
                }
            }
            else
            {
                // Any number or state not matched above falls back to the generic SQL error and
                // the "UnexpectedError" key.
                var error = new CymeVikError(ErrorDefinition.Legacy.SqlGenericError, sqlException);
                var validationMessage = new ValidationMessage("UnexpectedError");
                return new DatabaseError { Message = message, CymeVikError = error, ValidationMessage = validationMessage };
            }
        }

        /// <summary>
        /// The argument must not be null; an exception with no inner exception is returned
        /// unchanged.
        /// </summary>
        public static System.Exception GetInnerMostException(this System.Exception exception)
        {
            var innerEx = exception;
            while (innerEx.InnerException != null)
                innerEx = innerEx.InnerException;
            return innerEx;
        }

        /// <summary>
        /// Skips past nested CymeVikException wrappers; returns null if the innermost one has no
        /// inner exception.
        /// </summary>
        public static System.Exception GetRealException(CymeVikException e)
        {
            System.Exception ex = e;
            // The "is" test is false for null, so the loop also stops when a wrapper has no inner
            // exception.
            while (ex is CymeVikException)
                ex = ex.InnerException; // the real exception is the inner exception of the CymeVikException
            return ex;
        }

        /// <summary>
        /// The value must be non-null and of an enum type for Enum.GetName. A value with no named
        /// member gives a null name, so the text ends right after the colon.
        /// </summary>
        public static System.Exception GetUnsupportedEnumValueException(object value)
        {
            var type = value.GetType();
            var name = Enum.GetName(type, value);
            return new System.Exception("Unsupported " + type.Name + ": " + name);
        }

        /// <summary>
        /// For text containing CHECK constraint "CK_Price" this returns CK_Price. Returns null when
        /// there is no match.
        /// </summary>
        private static string GetCheckConstraintFromMessage(string message)
        {
            var matches = Regex.Matches(message, "CHECK constraint \"(\\w{1,128}?)\"");
            return (matches.Count > 0 && matches[0].Groups.Count >= 2) ? matches[0].Groups[1].Value : null;
        }

        private static string GetColumnFromMessage(string message)
        {
            // Returns the first single-quoted word after "column", so column 'Name' gives Name.
            var matches = Regex.Matches(message, "column '(\\w{1,128}?)'");
            return (matches.Count > 0 && matches[0].Groups.Count >= 2) ? matches[0].Groups[1].Value : null;
        }

        /// <summary>
        /// The first lazy group stops at the first underscore after "AK_", so
        /// 'AK_Orders_ReferenceId_CustomerId' gives "ReferenceId, CustomerId". A table name that
        /// contains an underscore therefore moves part of that name into the column list.
        /// </summary>
        private static string GetKeyColumnsFromMessage(string message)
        {
            var matches = Regex.Matches(message, "'AK_\\w{1,128}?_(\\w{1,128}?)'");
            return (matches.Count > 0 && matches[0].Groups.Count >= 2) ? matches[0].Groups[1].Value.Replace("_", ", ") : null;
        }

        /// <summary>
        /// Always returns two slots, both null when no "FK_" name in double quotes is found.
        /// "FK_Orders_Customers" gives Orders and Customers; with more underscores, the first slot
        /// ends at the first underscore.
        /// </summary>
        private static IList<string> GetTablesFromForeignKeyName(string message)
        {
            var names = new string[2];
            var matches = Regex.Matches(message, "\"FK_(\\w{1,128}?)_(\\w{1,128}?)\"");
            if (matches.Count > 0)
            {
                names[0] = (matches[0].Groups.Count >= 2) ? matches[0].Groups[1].Value : null;
                names[1] = (matches[0].Groups.Count >= 3) ? matches[0].Groups[2].Value : null;
            }
            return names;
        }

        private static string GetTableFromMessage(string message)
        {
            // The lazy group still takes the whole word, because \b only matches where the word
            // ends. For example, dbo.Orders gives Orders. Only the first dbo-qualified name in the
            // message is used.
            var matches = Regex.Matches(message, @"dbo[.](\w{1,128}?)\b");
            return (matches.Count > 0 && matches[0].Groups.Count >= 2) ? matches[0].Groups[1].Value : null;
        }

        private static string GetValueFromInvalidDataMessage(string message)
        {
            var matches = Regex.Matches(message, "'(\\w{1,128}?)'");
            return (matches.Count > 0 && matches[0].Groups.Count >= 2) ? matches[0].Groups[1].Value : null;
        }

        /// <summary>
        /// Takes the first parenthesised run of word characters, commas and whitespace, so "(12,
        /// 34)" gives "12, 34".
        /// </summary>
        private static string GetValueForUniquenessViolation(string message)
        {
            var matches = Regex.Matches(message, @"[(]([\w,\s]+?)[)]");
            return (matches.Count > 0 && matches[0].Groups.Count >= 2) ? matches[0].Groups[1].Value : null;
        }

        /// <summary>
        /// Only the exact pair produced by GetKeyColumnsFromMessage is shortened; any other list
        /// passes through unchanged.
        /// </summary>
        private static string ReduceColumnsForUser(string columns)
        {
            return (columns == "ReferenceId, CustomerId") ? "ReferenceId" : columns;
        }

        /// <summary>
        /// Carries the built message text, the mapped CymeVikError and the validation message key
        /// for one database failure.
        /// </summary>
        public class DatabaseError
        {
            public string Message { get; set; }
            public CymeVikError CymeVikError { get; set; }
            public ValidationMessage ValidationMessage { get; set; }
        }
    }
}
