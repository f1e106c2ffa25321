/*
 * Builds a summary of one custom entity from its details, its reconciliation on the encounter (if
 * any) and its display values. The fields named Revision are copied from the matching revision
 * values of details. The others are copied from the entity-level values, and the display values
 * are re-keyed by variable id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Encounters;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.CustomEntities
{
    /// <summary>
    /// A custom entity open on an encounter, with its current revision, its display values and
    /// whether it is reconciled on that encounter.
    /// </summary>
    public class CustomEntityRevisionSummaryModel
    {
        public int CustomEntityId { get; set; }
        public int CustomEntityDefinitionId { get; set; }
        public int? CustomEntityRevisionId { get; set; }
        public CymeVikDate OpenDate { get; set; }
        public CymeVikDate CloseDate { get; set; }
        public DataCompletionStatus DataCompletionStatus { get; set; }
        public DataCompletionStatus? RevisionDataCompletionStatus { get; set; }
        public int? RevisionCreatedOnEncounterId { get; set; }
        public CymeVikDate RevisionEffectiveDate { get; set; }
        public CymeVikDate RevisionEndDate { get; set; }
        public bool Locked { get; set; }
        public bool? RevisionLocked { get; set; }
        public HistoryTrackingType HistoryTrackingType { get; set; }
        /// <summary>
        /// Built as a timestamp string from details.AggregateLastUpdateDate, not from any revision
        /// date.
        /// </summary>
        public string ConcurrencyKey { get; set; }
        public bool Reconciled { get; set; }
        public int? CustomEntityReconciliationId { get; set; }
        public IEnumerable<DisplayVariableValueModel> DisplayVariableValues { get; set; }

        public CustomEntityRevisionSummaryModel() { }

        public CustomEntityRevisionSummaryModel(CustomEntityDetails details, CustomEntityReconciliation reconciliation, IEnumerable<DisplayVariableValue> displayVariableValues)
        {
            CustomEntityId = details.CustomEntityId;
            CustomEntityDefinitionId = details.CustomEntityDefinitionId;
            CustomEntityRevisionId = details.CustomEntityRevisionId;
            OpenDate = details.OpenEffectiveDate;
            CloseDate = details.CloseEffectiveDate;
            DataCompletionStatus = details.DataCompletionStatus;
            RevisionDataCompletionStatus = details.RevisionDataCompletionStatus;
            RevisionCreatedOnEncounterId = details.RevisionCreatedOnEncounterId;
            RevisionEffectiveDate = details.RevisionEffectiveDate;
            RevisionEndDate = details.RevisionEndDate;
            Locked = details.Locked;
            RevisionLocked = details.RevisionLocked;
            HistoryTrackingType = details.HistoryTrackingType;
            ConcurrencyKey = details.AggregateLastUpdateDate.ToTimestamp();
            // reconciliation may be null, in which case Reconciled is false and
            // CustomEntityReconciliationId is null. Any non-null reconciliation counts as
            // reconciled.
            Reconciled = reconciliation != null;
            CustomEntityReconciliationId = reconciliation?.CustomEntityReconciliationId;
            // Each value is keyed by VariableId, else SystemVariableId, else 0. For example,
            // VariableId null with SystemVariableId 12 gives 12, and both null give 0. A null
            // sequence gives an empty list.
            DisplayVariableValues = (displayVariableValues ?? Enumerable.Empty<DisplayVariableValue>())
                .Select(v => new DisplayVariableValueModel(v.VariableId ?? v.SystemVariableId.GetValueOrDefault(), v.VariableType, v.Value))
                .ToList();
        }
    }
}
