/*
 * Converts a custom entity revision, which the business layer holds as a DataEntryEncounter, to
 * and from its API form. The constructor maps EncounterId to CustomEntityId and IntervalId to
 * CustomEntityDefinitionId. ToBusinessObject maps them back and adds the project and subject the
 * caller supplies. Group statuses and variable values are converted item by item through their own
 * models, in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Encounters;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.CustomEntities
{
    /// <summary>
    /// One revision of a custom entity. A revision is held as an encounter: CustomEntityId is the
    /// encounter's id and Id the revision's.
    /// </summary>
    public class CustomEntityRevisionModel
    {
        public int Id { get; set; }
        public int? CustomEntityId { get; set; }
        public int CustomEntityDefinitionId { get; set; }
        public int? CreatedOnEncounterId { get; set; }
        public DataCompletionStatus DataCompletionStatus { get; set; }
        public CymeVikDate EffectiveDate { get; set; }
        public CymeVikDate EndDate { get; set; }
        public bool Locked { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime LastUpdateDate { get; set; }
        public IEnumerable<VariableGroupStatusModel> VariableGroupStatuses { get; set; }
        public IList<VariableValueModel> VariableValues { get; set; }

        public CustomEntityRevisionModel() { }

        public CustomEntityRevisionModel(DataEntryEncounter revision)
        {
            // A revision without an id becomes 0 here. ToBusinessObject turns any Id of 0 or below
            // back into null, so 0 stands for no revision id.
            Id = revision.CustomEntityRevisionId.GetValueOrDefault();
            CustomEntityId = revision.EncounterId;
            CustomEntityDefinitionId = revision.IntervalId;
            CreatedOnEncounterId = revision.CreatedOnEncounterId;
            DataCompletionStatus = revision.DataCompletionStatus;
            EffectiveDate = revision.EffectiveDate;
            EndDate = revision.EndDate;
            Locked = revision.Locked;
            IsDeleted = revision.IsDeleted;
            LastUpdateDate = revision.LastUpdateDate;
            // A null list stays null here rather than becoming empty. Each item is converted once
            // into a fixed list.
            VariableGroupStatuses = revision.VariableGroupStatuses?.Select(s => new VariableGroupStatusModel(s)).ToList();
            VariableValues = revision.VariableValues?.Select(v => new VariableValueModel(v)).ToList();
        }

        /// <summary>
        /// Project and subject come from the route; a missing CustomEntityId becomes 0, a new
        /// custom entity.
        /// </summary>
        public DataEntryEncounter ToBusinessObject(int projectId, int subjectId, Func<int, DataEntryVariableDefinition> getVariableCallback)
        {
            // The same encounter id goes to the encounter and to every group status. For example,
            // a null CustomEntityId gives 0 for both. Id 7 keeps CustomEntityRevisionId 7, while
            // Id 0 leaves it null. getVariableCallback is passed to each value's conversion to
            // look up a variable definition by an int.
            int encounterId = CustomEntityId ?? 0;
            return new DataEntryEncounter
            {
                ProjectId = projectId,
                SubjectId = subjectId,
                EncounterId = encounterId,
                IntervalId = CustomEntityDefinitionId,
                CustomEntityRevisionId = Id > 0 ? Id : (int?)null,
                CreatedOnEncounterId = CreatedOnEncounterId,
                EffectiveDate = EffectiveDate,
                EndDate = EndDate,
                Locked = Locked,
                LastUpdateDate = LastUpdateDate,
                VariableGroupStatuses = VariableGroupStatuses?.Select(s => s.ToBusinessObject(projectId, subjectId, encounterId)).ToList(),
                VariableValues = VariableValues?.Select(v => v.ToBusinessObject(getVariableCallback)).ToList()
            };
        }
    }
}
