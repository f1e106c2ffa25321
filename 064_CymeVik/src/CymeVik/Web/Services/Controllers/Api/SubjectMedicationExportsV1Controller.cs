/*
 * Returns a project's subject medication export after recording the call as user activity. The
 * project's cached settings decide whether reference ids may be included.
 */
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Api.Common;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.Api
{
    [RouteBase("api/v1")]
    public class SubjectMedicationExportsV1Controller : ApiController
    {
        [ThrottleFilter]
        [CymeVikAuthorize(UserPermission.ExecuteProjectReport)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/medications/export")]
        public SubjectMedicationExportModel Get(int customerId, int projectId)
        {
            int userId = CymeVikPrincipal.Current.UserId;

            ServiceLocator<ISystemServices>.Instance.RecordUserActivity(userId, customerId, projectId, $"API Subject Medication Export");

            // The cached project value supplies only the reference-id flag passed to the model
            // builder.
            var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);

            return SubjectMedicationExport.CreateModel(userId, customerId, projectId, project.IsReferenceIdExportAllowed);
        }
    }
}
