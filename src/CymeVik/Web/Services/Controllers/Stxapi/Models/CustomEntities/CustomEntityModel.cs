/*
 * Carries one custom entity instance (a data entry encounter) between the API and the business
 * layer. It is filled either by the scalar constructor, which sets no Revisions, or by
 * UpdateModel, which takes a full encounter and sets exactly one revision. ToBusinessObject goes
 * the other way: it builds the encounter from the first revision and then overrides ids and the
 * concurrency date.
 */
using CymeVik.Common.Core.Enums;
using System.Collections.Generic;
using System;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Encounters;
using CymeVik.Business.VariableGroups;
using System.Linq;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.CustomEntities
{
    public class CustomEntityModel
    {
        #region Properties
        public int Id { get; set; }
        public int CustomEntityDefinitionId { get; set; }
        public DataCompletionStatus DataCompletionStatus { get; set; }
        public CymeVikDate OpenDate { get; set; }
        public CymeVikDate CloseDate { get; set; }
        public string ConcurrencyKey { get; set; }
        public IEnumerable<CustomEntityRevisionModel> Revisions { get; set; }
        #endregion

        public CustomEntityModel() { }

        /// <summary>
        /// Overwrites this instance and returns it so it can be chained. CustomEntityDefinitionId
        /// is not touched here, so it keeps whatever value it already had.
        /// </summary>
        public CustomEntityModel UpdateModel(DataEntryEncounter encounter)
        {
            Id = encounter.EncounterId;
            DataCompletionStatus = encounter.DataCompletionStatus;
            OpenDate = encounter.OpenEffectiveDate;
            CloseDate = encounter.CloseEffectiveDate;
            ConcurrencyKey = encounter.LastUpdateDate.ToTimestamp();

            Revisions = new[] { new CustomEntityRevisionModel(encounter) };
            return this;
        }

        public CustomEntityModel(
            int customEntityEncounterId,
            int intervalId,
            DataCompletionStatus dataCompletionStatus,
            DateTime openDate,
            DateTime? closeDate,
            DateTime lastUpdateDate
        )
        {
            Id = customEntityEncounterId;
            CustomEntityDefinitionId = intervalId;
            DataCompletionStatus = dataCompletionStatus;
            // OpenDate and CloseDate take DateTime values through a conversion to CymeVikDate.
            OpenDate = openDate;
            CloseDate = closeDate;
            ConcurrencyKey = lastUpdateDate.ToTimestamp();
        }

        public DataEntryEncounter ToBusinessObject(int projectId, int subjectId, int? encounterId, Func<int, DataEntryVariableDefinition> getVariableCallback )
        {
            // Revisions must hold at least one entry. First() throws on an empty sequence, and
            // only the first revision is read.
            var encounter = Revisions.First().ToBusinessObject(projectId, subjectId, getVariableCallback);
            encounter.ProjectId = projectId;
            encounter.SubjectId = subjectId;
            // A null encounterId becomes 0.
            encounter.EncounterId = encounterId ?? 0 ;
            encounter.IntervalId = CustomEntityDefinitionId;
            // A missing ConcurrencyKey falls back to SqlDateTime.MinValue, 1753-01-01; otherwise
            // the key is parsed back into a DateTime.
            encounter.LastUpdateDate = ConcurrencyKey == null ? System.Data.SqlTypes.SqlDateTime.MinValue.Value : ConcurrencyKey.ParseTimestamp();

            return encounter;
        }

    }
}
