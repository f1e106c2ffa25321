/*
 * Turns a name-to-id dictionary into the fixed argument list that EntityDAO.IsCompositeKeyValid
 * checks, and passes validateLowestAssociation on as its first argument.
 */
namespace CymeVik.Web.UI.Services
{
    using System.Collections.Generic;
    using CymeVik.Business.Data.Dao.Entities;
    using CymeVik.Business.Services;
    public class EntityServices : IEntityServices
    {
		public bool IsCompositeKeyValid(IDictionary<string, int?> keys, bool validateLowestAssociation = true)
		{
			var isLowestAssociationEnforced = validateLowestAssociation;
			int? customerId = GetValue(keys, "CustomerId");
			int? emailId = GetValue(keys, "EmailId");
			int? emailTemplateId = GetValue(keys, "EmailTemplateId");
			int? encounterId = GetValue(keys, "EncounterId");
			int? favoritePageId = GetValue(keys, "FavoritePageId");
			int? intervalId = GetValue(keys, "IntervalId");
			int? portalId = GetValue(keys, "PortalId");
			int? portalPageId = GetValue(keys, "PortalPageId");
			int? projectId = GetValue(keys, "ProjectId");
			int? queryId = GetValue(keys, "QueryId");
			int? sessionId = GetValue(keys, "SessionId");
			int? siteId = GetValue(keys, "SiteId");
			int? subjectId = GetValue(keys, "SubjectId");
			int? subjectMedicationId = GetValue(keys, "SubjectMedicationId");
			int? subjectReportTemplateId = GetValue(keys, "SubjectReportTemplateId");
			int? taskId = GetValue(keys, "TaskId");
			int? userId = GetValue(keys, "UserId");
			int? formId = GetValue(keys, "FormId");
			// FormId takes precedence over VariableGroupId: with {FormId: 5, VariableGroupId: 9}
			// the value 5 is used. VariableGroupId is read only when FormId is absent or null.
			int? variableGroupId = formId ?? GetValue(keys, "VariableGroupId");
			int? variableId = GetValue(keys, "VariableId");

			return EntityDAO.IsCompositeKeyValid(isLowestAssociationEnforced, customerId, emailId, emailTemplateId,
				encounterId, favoritePageId, intervalId, portalId, portalPageId, projectId, queryId, sessionId, siteId,
				subjectId,subjectMedicationId, subjectReportTemplateId, taskId, userId, 
				formId ?? variableGroupId,
				variableId);
		}

	    /// <summary>
	    /// Absent keys and keys mapped to null both come back as null, because TryGetValue leaves
	    /// the out value at its default on a miss. keys itself must not be null.
	    /// </summary>
	    private static int? GetValue(IDictionary<string, int?> keys, string keyName)
	    {
		    int? value;
		    keys.TryGetValue(keyName, out value);
		    return value;
	    }
    }
}
