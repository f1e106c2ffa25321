/*
 * Asks the database, through one stored procedure, whether a combination of entity IDs is valid,
 * and returns the string it sends back, or null. Every ID is added as a named parameter to a
 * single command, which then runs inside a short-lived SqlContext that attaches it and reads back
 * one scalar.
 */
using CymeVik.Data.Core;
using System;
using System.Data.SqlClient;

namespace CymeVik.Business.Data.Dao.Entities {
	public static class EntityDAO {

		/// <summary>
		/// Every ID is optional, so a caller passes only the ones it has. The flag goes to the
		/// procedure as a bit, and the result is the first column of the first row.
		/// </summary>
		public static string IsCompositeKeyValid (bool validateLowestAssociation, int? conversationId = null, int? conversationMessageId = null,
			int? customerId = null, int? dataSetId = null, int? documentId = null, int? emailId = null, int? emailTemplateId = null,
			int? encounterId = null, int? favoritePageId = null, int? intervalId = null, int?portalId = null,
			int? portalPageId = null, int? projectId = null, int? queryId = null, int? sessionId = null, int? siteId = null,
			int? subjectId = null, int? subjectMedicationId = null, int? subjectReportTemplateId = null, int? userId = null,
			int? variableGroupId = null, int? variableId = null, int? workspaceId = null) {
		
			SqlCommand cmd = SqlUtil.CreateSqlCommand ("dbo.EntityCompositeKeyValidate");
			cmd.Parameters.Add (SqlUtil.CreateBitParam ("ValidateLowestAssociation", validateLowestAssociation));
			// Each ID is always added, even when it is null, so the procedure receives the full
			// parameter list on every call.
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("ConversationId", conversationId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("ConversationMessageId", conversationMessageId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("CustomerId", customerId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("DataSetId", dataSetId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("DocumentId", documentId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("EmailId", emailId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("EmailTemplateId", emailTemplateId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("EncounterId", encounterId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("FavoritePageId", favoritePageId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("IntervalId", intervalId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("PortalId", portalId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("PortalPageId", portalPageId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("ProjectId", projectId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("QueryId", queryId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("SessionId", sessionId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("SiteId", siteId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("SubjectId", subjectId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("SubjectMedicationId", subjectMedicationId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("SubjectReportTemplateId", subjectReportTemplateId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("UserId", userId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("VariableGroupId", variableGroupId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("VariableId", variableId));
			cmd.Parameters.Add (SqlUtil.CreateNullableIntParam ("WorkspaceId", workspaceId));

			// The using block disposes the context as soon as the scalar has been read, so nothing
			// stays open after the method returns.
			using (SqlContext context = new SqlContext (false, null)) {
				// The command is built before any context exists, so it has to be attached here
				// before it can run.
				context.InitializeCommand (cmd);
				// If the procedure returns no rows, ExecuteScalar returns null. That null skips
				// the DBNull test and casts to a null string, so the caller gets null in that case
				// too.
				object objResult = cmd.ExecuteScalar ();
				// A database NULL becomes a C# null. A value that is not a string makes the cast
				// throw InvalidCastException.
				return objResult == DBNull.Value ? null : (string)objResult;
			}
		}

	}

}
