/*
 * Handles unhandled exceptions on a data-entry WebForms page by logging them and writing a short
 * HTML error body with status 500 in place of the normal page. Page_Error takes the last server
 * error and asks ExceptionUtils for a database error. When that error carries a CymeVikError,
 * DatabaseExceptionToString turns its definition and parameter values into a sentence for the
 * user. The exception's own message is then appended under a heading, HTML-encoded.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using System.Web.Security.AntiXss;
using NLog;
using static CymeVik.Common.Core.Errors.ErrorDefinition;

namespace CymeVik.Web.Services.Areas.app.WebForms.SubjectHome
{
    public partial class DataEntry : Page
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        private void Page_Error(object sender, EventArgs e)
        {
            var exception = Server.GetLastError();
            // The exception is already held in a local, so clearing it here stops ASP.NET's own
            // error handling without losing the details written below.
            Server.ClearError();

            // Without this flag IIS may replace the body with its custom error page for the 500
            // status.
            Response.TrySkipIisCustomErrors = true;
            Response.StatusCode = 500;
            Logger.FatalException("Unhandled Exception", exception);

            var databaseError = ExceptionUtils.GetDatabaseError(exception);

            // The generic message is used when there is no database error, no CymeVikError, or a
            // definition that DatabaseExceptionToString does not map (it returns null).
            var error = databaseError?.CymeVikError != null ? DatabaseExceptionToString(databaseError.CymeVikError) : null;

            if (error != null)
            {
                Response.Write(AntiXssEncoder.HtmlEncode("Error encountered: " + error, false));
                Response.Write("Your data may not have been saved.<br><br>" + "<h2>Error Details</h2>");
            }
            else
            {
                Response.Write("An unhandled error has occurred. Your data may not have been saved.<br><br>" + "<h2>Error</h2>");
            }

            Response.Write(AntiXssEncoder.HtmlEncode(exception.Message, false));
            // Ends the response so no further page output follows the error text.
            Response.End();
        }

        /// <summary>
        /// Checks the definition against each Legacy value in turn; the first match gives the
        /// message, and null means no match.
        /// </summary>
        private static string DatabaseExceptionToString(CymeVikError error)
        {
            if (error == null) { return null; }

            // Concurrency is tested first because its message uses no parameter values.
            if (error.ErrorDefinition == Legacy.ConcurrencyError)
            {
                return "Concurrency Error: The most likely reason for this is that another user changed data since the time you queried this record.";
            }
            
            // Positions 1, 2 and 3 of ParameterValues feed the messages; position 0 is not read. A
            // missing or shorter array yields empty strings, so a length-3 array gives the first
            // two values and an empty third.
            var tableName = error.ParameterValues != null && error.ParameterValues.Length >= 2 ? error.ParameterValues[1] : "";
            var valueName = error.ParameterValues != null && error.ParameterValues.Length >= 3 ? error.ParameterValues[2] : "";
            var valueValue = error.ParameterValues != null && error.ParameterValues.Length >= 4 ? error.ParameterValues[3] : "";
            if (error.ErrorDefinition == Legacy.SqlCheckConstraint)
            {
                return "The value for field (" + valueName + ") in table (" +tableName + ") fails constraint (" + valueValue + ").";
            }
            if (error.ErrorDefinition == Legacy.SqlDataInUse)
            {
                return "This record cannot be deleted because it is referenced by another record in the system.";
            }
            if (error.ErrorDefinition == Legacy.SqlDuplicateKey)
            {
                return "The value (" + valueValue + ") for (" + valueName + ") in entity (" +tableName +") must be unique.";
            }
            if (error.ErrorDefinition == Legacy.SqlDuplicatePrimaryKey)
            {
                return "Concurrency Error: The most likely reason for this is that another user added data since the time you queried this record (table: (" + tableName + "), value: (" + valueName + ").";
            }
            if (error.ErrorDefinition == Legacy.SqlForeignKeyDeleteViolation)
            {
                return "This record (" + tableName + ") cannot be deleted because it is referenced by a (" + valueName + ") record.";
            }
            if (error.ErrorDefinition == Legacy.SqlForeignKeyViolation)
            {
                return "This record (" + tableName + ") must have a corresponding reference to a (" + valueName + ") record.";
            }
            if (error.ErrorDefinition == Legacy.SqlGenericError)
            {
                return "Unexpected database error.";
            }
            if (error.ErrorDefinition == Legacy.SqlInvalidData)
            {
                return "The data was invalid.";
            }
            if (error.ErrorDefinition == Legacy.SqlInvalidDataForType)
            {
                // This message puts the position-1 value in its "value" slot.
                return "The value (" + tableName + ") is not in the correct form for its data type.";
            }
            if (error.ErrorDefinition == Legacy.SqlNullInNotNullField)
            {
                return "This record (" + tableName + ") must have a value for (" + valueName + ").";
            }
            return null;
        }
    }
}
