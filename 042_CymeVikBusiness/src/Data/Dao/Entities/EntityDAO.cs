/*
 * Asks a stored procedure whether a given set of entity ids belong together, and answers true when
 * the single value it returns is nonzero. The caller names only the ids it has; each one left out
 * is sent as NULL. It opens its own SqlContext with no parent context and catches nothing, so
 * failures go straight to the caller.
 */
using System.Data.SqlClient;

using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Entities
{
    public static class EntityDAO
    {
        /// <summary>
        /// Named arguments pick the ids, for example IsCompositeKeyValid(false, 5, projectId: 12,
        /// subjectId: 40) sends CustomerId 5, ProjectId 12 and SubjectId 40 with every other id
        /// NULL. customerId has no default, so it must always be supplied, though it may be null.
        /// </summary>
        public static bool IsCompositeKeyValid(bool validateLowestAssociation, int? customerId, int? emailId = null, int? emailTemplateId = null, int? encounterId = null, int? favoritePageId = null, int? intervalId = null, int? portalId = null, int? portalPageId = null, int? projectId = null, int? queryId = null, int? sessionId = null, int? siteId = null, int? subjectId = null, int? subjectMedicationId = null, int? subjectReportTemplateId = null, int? taskId = null, int? userId = null, int? variableGroupId = null, int? variableId = null)
        {
            SqlCommand sqlCommand = SqlUtil.CreateSqlCommand("dbo.EntityCompositeKeyValidate");

            sqlCommand.Parameters.Add(SqlUtil.CreateBitParam("ValidateLowestAssociation", validateLowestAssociation, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomerId", customerId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("EmailId", emailId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("EmailTemplateId", emailTemplateId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("FavoritePageId", favoritePageId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("IntervalId", intervalId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("PortalId", portalId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("PortalPageId", portalPageId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("QueryId", queryId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("SessionId", sessionId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("SiteId", siteId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectMedicationId", subjectMedicationId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectReportTemplateId", subjectReportTemplateId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("TaskId", taskId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("UserId", userId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("VariableGroupId", variableGroupId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("VariableId", variableId, false));

            // Built without a caller's context, so this check does not share a context with
            // whatever work the caller has open.
            using (SqlContext context = new SqlContext())
            {
                context.IntializeCommand(sqlCommand);
                // ExecuteScalar returns the first column of the first row; if the procedure
                // returns no rows the result is null and the int cast throws, and a value of
                // another type also fails the cast.
                int isCompositeKeyValid = (int)sqlCommand.ExecuteScalar();
                // Any nonzero result counts as valid, so 1 or 2 give true and only 0 gives false.
                return (isCompositeKeyValid != 0);
            }
        }

    }
}
