/*
 * Returns the stored value revisions of one variable for one subject as VariableValueRevisionModel
 * objects, or only the newest when latest is true. The service is asked with a null third
 * argument, and customerId is not used in the body.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class ProjectSubjectVariableValueRevisionsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.RecordData_AddMaintain, UserPermission.Project_DataEntry_RecordOwnEnteredData, UserPermission.Project_DataEntry_RecordAllEnteredData)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/variables/{variableId:int}/values/revisions")]
        public System.Collections.Generic.IEnumerable<VariableValueRevisionModel> GetRevisions(
            int customerId,
            int projectId,
            int subjectId,
            int variableId,
            bool latest = false)
        {
            var transactions = ServiceLocator<IVariableValueProcessingService>.Instance.GetRevisions(projectId, subjectId, null, variableId);
            if (transactions.Count == 0)
            {
                return new List<VariableValueRevisionModel>();
            }

            // A single revision is returned as is, whatever latest says.
            if (transactions.Count == 1)
            {
                return new List<VariableValueRevisionModel>() { new VariableValueRevisionModel(transactions[0]) };
            }

            // With two or more revisions and latest set, the one with the greatest ActionDate
            // wins; on equal dates OrderByDescending keeps service order, so the earlier-listed
            // revision is returned.
            if (latest)
            {
                var result = transactions.OrderByDescending(r => r.ActionDate);
                return new List<VariableValueRevisionModel>() { new VariableValueRevisionModel(result.First()) };
            }
            else
            {
                // This projection is deferred, so models are created when the result is
                // enumerated.
                return transactions.Select(a => new VariableValueRevisionModel(a));
            }
        }
    }
}
