/*
 * Returns, for one subject of a project, the status of each variable group together with its
 * incomplete variables, wrapping every service result in a
 * VariableGroupStatusWithIncompleteVariablesModel. The authorize attribute lists six permissions,
 * and customerId is bound from the route but not used in the body.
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
    public class ProjectSubjectVariableGroupStatusesController : ApiController
    {
        /// <summary>
        /// Get statuses of variable groups for a subject
        /// </summary>
        [CymeVikAuthorize(
            UserPermission.RecordData_AddMaintain,
            UserPermission.Project_View,
            UserPermission.Project_ViewSubjectDetails,
            UserPermission.Project_DataEntry_CanStartEncounter,
            UserPermission.Project_DataEntry_RecordOwnEnteredData,
            UserPermission.Project_DataEntry_RecordAllEnteredData)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/variable-groups/status")]
        public IEnumerable<VariableGroupStatusWithIncompleteVariablesModel> Get(int customerId, int projectId, int subjectId)
        {
            // ToList forces the projection here, so the models are built before the action returns
            // rather than during serialization.
            return ServiceLocator<IProjectSubjectServices>.Instance.GetVariableGroupStatusesWithIncompleteVariables(projectId, subjectId)
                .Select(vg => new VariableGroupStatusWithIncompleteVariablesModel(vg)).ToList();
        }
    }
}
