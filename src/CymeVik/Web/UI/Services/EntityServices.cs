/*
 * Checks whether a set of related entity identifiers forms a valid composite key by unpacking a
 * name-to-id dictionary into fixed arguments for the data access layer. IsCompositeKeyValid reads
 * each known key name through GetValue, where a missing name becomes null. It then passes the
 * values by position to EntityDAO.IsCompositeKeyValid and returns that method's string result
 * unchanged.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Entities;
using CymeVik.Business.Services;

namespace CymeVik.Web.UI.Services
{
    /// <summary>
    /// The class holds no fields, so one instance can serve any number of calls.
    /// </summary>
    public class EntityServices : IEntityServices
    {
        #region Public Methods and Operators

        /// <summary>
        /// keys must not be null, because GetValue calls TryGetValue on it directly. Names that
        /// this method does not read are ignored, so extra entries have no effect.
        /// </summary>
        public string IsCompositeKeyValid(
            IDictionary<string, int?> keys,
            bool validateLowestAssociation = true,
            bool ignoreCustomerIdForUserIdValidation = false)
        {
            var validateByLowestAssociation = validateLowestAssociation;

            int? conversationId = GetValue(keys, "ConversationId");
            int? conversationMessageId = GetValue(keys, "ConversationMessageId");
            int? customerId = GetValue(keys, "CustomerId");
            int? dataSetId = GetValue(keys, "DataSetId");
            int? documentId = GetValue(keys, "DocumentId");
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
            int? userId = GetValue(keys, "UserId");
            
            // FormId takes priority, and VariableGroupId is used only when FormId is absent or
            // maps to null. For example, {VariableGroupId: 7} gives formId 7, while {FormId: 3,
            // VariableGroupId: 7} gives 3.
            int? formId = GetValue(keys, "FormId");
            if (formId == null) formId = GetValue(keys, "VariableGroupId");
            int? variableId = GetValue(keys, "VariableId");
            int? workspaceId = GetValue(keys, "WorkspaceId");

            // The arguments are positional nullable ints, so their order here must match the
            // EntityDAO signature exactly. Swapping two ids would still compile but would check
            // the wrong entities.
            return EntityDAO.IsCompositeKeyValid(
                                                 validateByLowestAssociation,
                                                 conversationId,
                                                 conversationMessageId,
                                                 customerId,
                                                 dataSetId,
                                                 documentId,
                                                 emailId,
                                                 emailTemplateId,
                                                 encounterId,
                                                 favoritePageId,
                                                 intervalId,
                                                 portalId,
                                                 portalPageId,
                                                 projectId,
                                                 queryId,
                                                 sessionId,
                                                 siteId,
                                                 subjectId,
                                                 subjectMedicationId,
                                                 subjectReportTemplateId,
                                                 userId,
                                                 formId,
                                                 variableId,
                                                 workspaceId
                                                 );
        }

        /// <summary>
        /// A missing name leaves the out value at its default, null, so to the caller an absent key
        /// looks the same as a key stored with a null value. Name matching follows the dictionary's
        /// own comparer, which for a default Dictionary is case-sensitive.
        /// </summary>
        private static int? GetValue(
            IDictionary<string, int?> keys,
            string keyName)
        {
            int? result;
            keys.TryGetValue(keyName, out result);
            return result;
        }


        #endregion
    }
}
