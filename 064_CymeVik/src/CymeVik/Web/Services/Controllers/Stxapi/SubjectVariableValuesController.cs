/*
 * Serves a subject's stored data for one variable: its revision history, or the document file
 * attached to it. Revisions come from the variable value processing service and are each wrapped
 * in a VariableValueRevisionModel, optionally cut down to the newest one. The document endpoint
 * looks up the variable's group category first, because subject-level and project-subject-level
 * documents are fetched by different service calls. The category lookup, the document lookup and
 * the stream fetch all run on one shared SqlContext.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Http;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class SubjectVariableValuesController : ApiController
    {
        /// <remarks>
        /// For BACKOFFICE_CDM_REVIEWER (can see subject individual data upon approval by subject)
        /// For BACKOFFICE_ADMIN
        /// For SUBJECT
        /// </remarks>
        [CymeVikAuthorize(UserRole.BackOfficeCdmReviewer, UserRole.BackOfficeAdmin, UserRole.PortalSubject)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/variables/{variableId:int}/value/revisions")]
        public IEnumerable<VariableValueRevisionModel> GetRevisions(int customerId, int projectId, int subjectId, int variableId, bool latest = false)
        {
            var results = ServiceLocator<IVariableValueProcessingService>.Instance.GetRevisions(projectId, subjectId, null, variableId);
            if (results.Count == 0)
            {
                return new List<VariableValueRevisionModel>();
            }

            // A single revision is returned as it is, whether or not latest was asked for, since
            // it is already the newest.
            if (results.Count == 1)
            {
                return new List<VariableValueRevisionModel> { new VariableValueRevisionModel(results[0]) };
            }

            if (latest)
            {
                // OrderByDescending is stable, so if two revisions share the newest ActionDate,
                // the one earlier in the service's order is returned.
                var orderedResults = results.OrderByDescending(r => r.ActionDate);
                return new List<VariableValueRevisionModel> { new VariableValueRevisionModel(orderedResults.First()) };
            }

            // Without latest, every revision is wrapped in the service's order; the Select is
            // deferred and runs only when the result is enumerated.
            return results.Select(a => new VariableValueRevisionModel(a));
        }

        /// <remarks>
        /// For BACKOFFICE_CDM_REVIEWER
        /// For BACKOFFICE_ADMIN
        /// </remarks>
        [CymeVikAuthorize(UserRole.BackOfficeCdmReviewer, UserRole.BackOfficeAdmin)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/variables/{variableId:int}/value/document")]
        public HttpResponseMessage GetVariableDocument(int customerId, int projectId, int subjectId, int variableId)
        {
            IDocumentServices documentServices = ServiceLocator<IDocumentServices>.Instance;
            using (SqlContext sqlContext = new SqlContext())
            {
                VariableGroupCategory category = ServiceLocator<IVariableServices>.Instance.GetVariableGroupCategory(variableId, sqlContext);
                // Subject-category variables keep their documents keyed by subject and variable
                // only, while every other category also needs the project id.
                var document = category == VariableGroupCategory.Subject
                    ? documentServices.GetSubjectVariableDocument(subjectId, variableId, sqlContext)
                    : documentServices.GetProjectSubjectVariableDocument(projectId, subjectId, variableId, sqlContext);
                if (document == null)
                {
                    throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError(string.Format("ProjectId: {0}, SubjectId: {1}, VariableId: {2}", projectId, subjectId, variableId)));
                }
                var docStream = documentServices.GetDocumentStream(document.DocumentId, sqlContext);

                return HttpUtils.HandleNoncachableResource(docStream, HttpUtils.GetMimeType(document.FileName));
            }
        }
    }
}
