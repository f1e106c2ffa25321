/*
 * Flattens a Query into a summary for responses. It copies identifiers, status, type, dates, the
 * pick-list display name and the question's current value. The parameterless constructor leaves
 * every field at its default.
 */
using System;
using CymeVik.Business.Queries;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class QuerySummaryModel
    {
        #region Properties

        /// <summary>
        /// The entity constructor never fills Comment, so it stays null unless it is set
        /// afterwards.
        /// </summary>
        public string Comment { get; set; }

        public string Description { get; set; }

        public CymeVik.Common.Core.DataTypes.CymeVikDate EncounterDate { get; set; }

        public int? EncounterId { get; set; }

        public int Id { get; set; }

        public string IntervalName { get; set; }

        public DateTime LastUpdateDate { get; set; }

        /// <summary>
        /// Opened is a CymeVikDateTime taken from the entity's OpenedDate, while EncounterDate is a
        /// CymeVikDate.
        /// </summary>
        public CymeVik.Common.Core.DataTypes.CymeVikDateTime Opened { get; set; }

        public string PickListDisplayName { get; set; }

        public int Revision { get; set; }

        public QueryStatus Status { get; set; }

        public QueryType Type { get; set; }

        public int VariableGroupId { get; set; }

        public int VariableId { get; set; }

        /// <summary>
        /// Typed as object because it holds whatever the entity's VariableValueObject returns, with
        /// no conversion.
        /// </summary>
        public object VariableValue { get; set; }

        #endregion Properties

        #region Constructors

        public QuerySummaryModel() { }

        public QuerySummaryModel(Query entity)
        {
            this.Id = entity.QueryId;
            this.EncounterId = entity.EncounterId;
            this.EncounterDate = entity.EncounterDate;
            this.Description = entity.Description;
            this.IntervalName = entity.IntervalName;
            this.Opened = entity.OpenedDate;
            this.PickListDisplayName = entity.PickListDisplayName;
            this.Status = entity.Status;
            this.Type = entity.Type;
            this.VariableGroupId = entity.VariableGroupId;
            this.Revision = entity.Revision;
            this.VariableId = entity.VariableId;
            this.VariableValue = entity.VariableValueObject;
            this.LastUpdateDate = entity.LastUpdateDate;
        }

        #endregion Constructors
    }
}
