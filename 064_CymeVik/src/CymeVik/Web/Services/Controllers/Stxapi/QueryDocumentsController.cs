/*
 * Returns the document attached to a query, and HttpUtils.HandleCacheableResource decides caching
 * from the document's last update date and file name, building the stream content through a
 * callback.
 */
using System;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using CymeVik.Business.Documents;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Http;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Core.Utils;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class QueryDocumentsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.DataEntry, UserPermission.Query, UserPermission.ElectronicConsent)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/queries/{queryId:int}/document")]
        public HttpResponseMessage GetDocument(int queryId)
        {
            IDocumentServices service = ServiceLocator<IDocumentServices>.Instance;
            using (SqlContext context = new SqlContext(readOnly: false))
            {
                var document = service.GetQueryDocument(queryId, context);
                
                if (document == null)
                {
                    // A missing document becomes a key-not-found error that names the query id.
                    throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError($"QueryId: {queryId}"));
                }

                // A null LastUpdateDate is replaced by DateTime.MinValue so the helper is always
                // given a date.
                return HttpUtils.HandleCacheableResource(Request, document.LastUpdateDate ?? DateTime.MinValue, document.FileName, response => {
                    // This callback reads through context, which the using block disposes when
                    // GetDocument returns.
                    var resultStream = service.GetDocumentWithStream(document.DocumentGlobalId, context);
                    return new StreamContent(resultStream?.Stream);
                });
            }
        }
    }
}
