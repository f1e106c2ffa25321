using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Queries;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class QueryModel
    {
        private string _comment;

        #region Properties
        public string Description { get; set; }
        public CymeVik.Common.Core.DataTypes.CymeVikDate EncounterDate { get; set; }
        public int? EncounterId { get; set; }
        public int Id { get; set; }
        public string IntervalName { get; set; }
        public DateTime LastUpdateDate { get; set; }
        public int Revision { get; set; }
        public QueryStatus Status { get; set; }
        public QueryType Type { get; set; }
        public int VariableGroupId { get; set; }
        public int VariableId { get; set; }
        public DateTime? VariableValueLastUpdateDate { get; set; }
        public string Comment
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(_comment))
                {
                    return _comment;
                }
                return null;
            }
            set
            {
                _comment = string.IsNullOrWhiteSpace(value) ? null : value;
            }
        }
        public IList<QueryVariableValueRevisionModel> VariableRevisions { get; set; }
        #endregion

        #region Constructors
        public QueryModel()
        {
        }

        public QueryModel(Query entity, IList<QueryVariableValueRevision> valueRevisions)
        {
            //-- unique id for the query object (used to perform queries)
            this.Id = entity.QueryId;

            //-- id of the encounter this query applies to
            this.EncounterId = entity.EncounterId;

            //-- Encounter date associated with this query
            EncounterDate = entity.EncounterDate;

            //-- name of the interval associated with this query
            this.IntervalName = entity.IntervalName;

            //-- text for why the query was raised
            this.Description = entity.Description;

            //-- status is current state of the query
            this.Status = entity.Status;

            //-- query type
            this.Type = entity.Type;

            //-- id in CymeVik for the Variable Group page this query is associated.
            this.VariableGroupId = entity.VariableGroupId;

            //-- the page revision this query is associated.
            this.Revision = entity.Revision;

            //-- the question where this query is associated.
            this.VariableId = entity.VariableId;

            //-- last update date of the query
            this.LastUpdateDate = entity.LastUpdateDate;

            //-- build out audit trail
            var variableRevisions = new List<QueryVariableValueRevisionModel>();
            DateTime? lastVariableUpdate = null;
            var valueIndex = 0;
            object prevValue = null;
            foreach (var revision in valueRevisions.OrderBy(v => v.ActionDate))
            {
                if (!AreEqual(revision.VariableValue, prevValue))
                {
                    valueIndex++;
                    prevValue = revision.VariableValue;
                }

                variableRevisions.Add(new QueryVariableValueRevisionModel(revision, valueIndex));

                if (revision.ActionDate != null)
                {
                    lastVariableUpdate = revision.ActionDate;
                }
            }

            //-- the date the value of the question was last changed
            this.VariableValueLastUpdateDate = lastVariableUpdate;

            //-- audit trail of the question's value revisions
            this.VariableRevisions = variableRevisions;
        }
        #endregion Constructors

        #region Public Methods
        public Query ToBusinessObject(int projectId, int subjectId, int? encounterId = null)
        {
            return new Query
            {
                QueryId = Id,
                ProjectId = projectId,
                SubjectId = subjectId,
                EncounterId = encounterId,
                Description = Description,
                Status = Status,
                Type = Type,
                VariableGroupId = VariableGroupId,
                Revision = Revision,
                VariableId = VariableId,
                LastUpdateDate = LastUpdateDate
            };
        }
        #endregion Public Methods

        #region Private Methods
        private static bool AreEqual(object value1, object value2)
        {
            if (value1 == null)
            {
                return value2 == null;
            }

            return value1.Equals(value2);
        }
        #endregion Private Methods
    }
}
