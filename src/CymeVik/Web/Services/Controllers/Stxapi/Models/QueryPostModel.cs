/*
 * Holds the fields a client sends to raise a query, and turns them into a Query for a given
 * project and subject.
 */
using System;
using CymeVik.Business.Queries;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class QueryPostModel
    {
        public string Description { get; set; }
        public int? EncounterId { get; set; }
        public QueryType Type { get; set; }
        public int VariableGroupId { get; set; }
        public int Revision { get; set; }
        public int VariableId { get; set; }

        /// <summary>
        /// ToBusinessObject does not copy these two revision fields, so they are available only on
        /// this model.
        /// </summary>
        public DateTime? VariableValueRevisionActionDate { get; set; }
        public int? VariableValueRevisionActionIndex { get; set; }

        /// <summary>
        /// QueryId, Status and LastUpdateDate are left unset and keep the Query's defaults.
        /// </summary>
        public Query ToBusinessObject(int projectId, int subjectId)
        {
            return new Query
            {
                ProjectId = projectId,
                SubjectId = subjectId,
                EncounterId = EncounterId,
                Description = Description,
                Type = Type,
                VariableGroupId = VariableGroupId,
                Revision = Revision,
                VariableId = VariableId
            };
        }
    }
}
