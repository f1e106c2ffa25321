/*
 * Moves a custom entity reconciliation between the API and the business layer. Its last update
 * date travels as a timestamp string, which ToBusinessObject parses back.
 */
using CymeVik.Business.Encounters;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.CustomEntities
{
    /// <summary>
    /// Marks a custom entity reconciled on an encounter, as of the entity's last update the client
    /// saw (ConcurrencyKey).
    /// </summary>
    public class CustomEntityReconciliationModel
    {
        public int Id { get; set; }
        public int ProjectId { get; set; }
        public int SubjectId { get; set; }
        public int IntersectedEncounterId { get; set; }
        public int CustomEntityId { get; set; }
        public string ConcurrencyKey { get; set; }

        public CustomEntityReconciliationModel() { }

        public CustomEntityReconciliationModel(CustomEntityReconciliation reconciliation)
        {
            Id = reconciliation.CustomEntityReconciliationId;
            ProjectId = reconciliation.ProjectId;
            SubjectId = reconciliation.SubjectId;
            IntersectedEncounterId = reconciliation.IntersectedEncounterId;
            CustomEntityId = reconciliation.CustomEntityId;
            ConcurrencyKey = reconciliation.LastUpdateDate.ToTimestamp();
        }

        /// <summary>
        /// Id is not passed on. Create builds the reconciliation from the project, subject,
        /// encounter and entity ids together with the parsed ConcurrencyKey, so ConcurrencyKey must
        /// hold a timestamp that ParseTimestamp accepts.
        /// </summary>
        public CustomEntityReconciliation ToBusinessObject()
        {
            return CustomEntityReconciliation.Create(ProjectId, SubjectId, IntersectedEncounterId, CustomEntityId,
                ConcurrencyKey.ParseTimestamp());
        }
    }
}
