/*
 * Exposes encounter variable data to monitoring and administration roles: the value revision
 * history of one variable in one encounter, and the document stored as that variable's value.
 * Revisions come from the variable value processing service and are mapped to
 * VariableValueRevisionModel. The document action looks up the document record and opens its
 * stream through one SqlContext, which is disposed once the response message has been built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Http;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi 
{
    public class EncounterVariableValuesController : ApiController 
    {
        [CymeVikAuthorize(CymeVik.Common.Core.Enums.UserRole.DataMonitor,
                            CymeVik.Common.Core.Enums.UserRole.ProjectAdministrator,
                            CymeVik.Common.Core.Enums.UserRole.DataSetAccessAdministrator)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{encounterId:int}/variables/{variableId:int}/value/revisions")]
        public IEnumerable<VariableValueRevisionModel> GetRevisions(int customerId, int projectId, int subjectId, int encounterId, int variableId, bool latest = false)
        {
            IList<CymeVik.Business.VariableGroups.VariableValueRevision> revisions = ServiceLocator<CymeVik.Business.Services.IVariableValueProcessingService>.Instance
                                                                                                              .GetRevisions(projectId, subjectId, encounterId, variableId);
            // Zero and one revision return before the latest flag is checked, since with at most
            // one revision there is nothing to choose between.
            if (revisions.Count == 0) {
                return new List<VariableValueRevisionModel>();
            }else if (revisions.Count == 1) {
                return new List<VariableValueRevisionModel> { new VariableValueRevisionModel(revisions[0]) };
            }else if (latest) {
                // With latest set and several revisions, the newest ActionDate wins, so for
                // revisions on days 1, 5 and 3 the day-5 one is returned. OrderByDescending is
                // stable, so among tied dates the revision listed first by the service is chosen.
                var latestRevision = revisions.OrderByDescending(r => r.ActionDate);
                return new List<VariableValueRevisionModel> { new VariableValueRevisionModel(latestRevision.First()) };
            }

            // Without the flag, every revision is returned in the service's order, mapped lazily.
            return revisions.Select(a => new VariableValueRevisionModel(a));
        }

        [CymeVikAuthorize(CymeVik.Common.Core.Enums.UserRole.DataMonitor,
                            CymeVik.Common.Core.Enums.UserRole.ProjectAdministrator)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{encounterId:int}/variables/{variableId:int}/value/document")]
        public HttpResponseMessage GetVariableDocument(int customerId, int projectId, int subjectId, int encounterId, int variableId)
        {
            var documentSvc = ServiceLocator<CymeVik.Business.Services.IDocumentServices>.Instance;
            // The record lookup and the stream fetch share one context. The finally block disposes
            // it whether or not either call throws, including the KeyNotFound case.
            SqlContext context = new SqlContext();
            try
            {
                CymeVik.Business.Documents.DataEntryDocument d = documentSvc.GetEncounterVariableDocument(encounterId, variableId, context);
                // The error message carries both ids, so a missing document can be traced to its
                // encounter and variable.
                if (d == null) throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError(string.Format("EncounterId: {0}, VariableId: {1}", encounterId, variableId)));
                System.IO.Stream stream = documentSvc.GetDocumentStream(d.DocumentId, context);
                // The MIME type is taken from the stored file name, not from the stream contents.
                return HttpUtils.HandleNoncachableResource(stream, HttpUtils.GetMimeType(d.FileName));
            }finally
            {
                if (context != null) context.Dispose();
            }
        }

    }
}
