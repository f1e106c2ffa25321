/*
 * Lists a subject's reports and runs single reports, optionally within an encounter, then hands
 * the result to ReportsController.GetResponse to build the HTTP reply. Authorization on the id
 * parameter is mapped to the report entity type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Reports;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Http;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Controllers.Stxapi;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.Api
{
    [RouteBase("api")]
    [MapAuthorizationParameter(EntityType.REPORT, "id")]
    public class ApiReportsController : ApiController
    {
        [CymeVikAuthorize(UserRole.Subject, UserRole.User)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/reports")]
        public IEnumerable<ApiReportModel> GetList(int customerId, int projectId, int subjectId)
        {
            // Callers with the Subject role ask the service for universal reports only, and all
            // other callers pass false.
            bool universalOnly = CymeVikPrincipal.Current.HasRole(UserRole.Subject); 
                
            return ServiceLocator<IReportServices>.Instance.GetUniversalReports(projectId, universalOnly).Select(
                v => new ApiReportModel(v));
        }

        [CymeVikAuthorize(UserRole.Subject, UserRole.User)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/reports/{id:int}")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{encounterId:int}/reports/{id:int}")]
        public HttpResponseMessage Get(int customerId, int projectId, int subjectId, int id,
            int? encounterId = null, bool pdfContentsOnly = false, string type = null, bool attachment = false) {
            // The pdfContentsOnly flag overrides any given type and attachment values, which
            // forces a PDF sent as an attachment.
            if (pdfContentsOnly) {
                type = "pdf";
                attachment = true;
            }
            CymeVikReport report = ServiceLocator<IReportTemplateServices>.Instance.Execute(projectId, subjectId, encounterId, id);
            // The MIME type is looked up from a dummy file name built from the requested
            // extension, so type "pdf" is looked up as "a.pdf". With no type, the content type
            // stays null.
            string contentType = type == null ? null : HttpUtils.GetMimeType("a." + type);
            return ReportsController.GetResponse(Request, report, contentType, attachment);
        }
    }
}
