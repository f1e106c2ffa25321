/*
 * Serves the revision history of one variable value in a subject's encounter. It reads the
 * revisions from the variable value processing service and wraps each one in a response model,
 * optionally keeping only the most recent.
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
    public class EncounterVariableValueRevisionsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.ReadAccess, UserPermission.ProjectRegistration, UserPermission.DataUpload)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{encounterId:int}/variables/{variableId:int}/values/revisions")]
        public IEnumerable<VariableValueRevisionModel> GetRevisions(int customerId, int projectId, int subjectId, int encounterId, int variableId, bool latest = false)
        {
            // The lookup uses project, subject, encounter and variable; the route's customerId is
            // not passed to it.
            var revisions = ServiceLocator<IVariableValueProcessingService>.Instance.GetRevisions(projectId, subjectId, encounterId, variableId);
            if (revisions.Count == 0)
            {
                return new List<VariableValueRevisionModel>();
            }

            // A single revision is returned whether or not latest was asked for, since it is both
            // the only and the newest one.
            if (revisions.Count == 1)
            {
                return new List<VariableValueRevisionModel> { new VariableValueRevisionModel(revisions[0]) };
            }

            // With two or more revisions, the greatest ActionDate wins. OrderByDescending is
            // stable, so among equal dates the one the service listed first is kept; ActionDate
            // values 10, 30, 20 yield the revision at 30.
            if (latest)
            {
                var latestRevisions = revisions.OrderByDescending(r => r.ActionDate);
                return new List<VariableValueRevisionModel> { new VariableValueRevisionModel(latestRevisions.First()) };
            }

            // The Select is deferred, so the models are built when the caller enumerates the
            // result.
            return revisions.Select(a => new VariableValueRevisionModel(a));
        }
    }
}
