/*
 * Serves subject-level report endpoints. One endpoint lists the project's universal reports as API
 * models. The other runs a single report template and returns the output as an HTTP response. Both
 * endpoints carry the same authorization attribute naming ViewSubjectData and DownloadData, and
 * the class maps the route's "id" value to a report entity for authorization. The single-report
 * path executes the template for the project, subject, optional encounter and report id, then
 * passes the result to ReportsController.GetResponse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Http;
using CymeVik.Web.Services.Controllers.PortalApi.Models;
using CymeVik.Web.Services.Controllers.Stxapi;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.PortalApi
{
    [RouteBase("api")]
    [MapAuthorizationParameter(EntityType.Report, "id")]
    public class ApiReportsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.ViewSubjectData, UserPermission.DownloadData)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/reports")]
        public IEnumerable<ApiReportModel> GetList(int customerId, int projectId, int subjectId)
        {
            // The flag is true only when the caller holds ViewSubjectData at customer and project
            // scope, with a null third scope argument. It is passed to GetUniversalReports as the
            // second argument.
            var viewable = CymeVikPrincipal.Current.SecurityContext.HasPermissions(customerId, projectId, null,
                UserPermission.ViewSubjectData);
            var reports = ServiceLocator<IReportServices>.Instance.GetUniversalReports(projectId, viewable);

            // Select is deferred, so the models are built only when the result is enumerated
            // during serialization.
            return reports.Select(v => new ApiReportModel(v));
        }

        [CymeVikAuthorize(UserPermission.ViewSubjectData, UserPermission.DownloadData)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/reports/{id:int}")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{encounterId:int}/reports/{id:int}")]
        public System.Net.Http.HttpResponseMessage Get(int customerId, int projectId, int subjectId, int id, int? encounterId = null, bool pdfContentsOnly = false, string type = null, bool attachment = false)
        {
            // pdfContentsOnly overrides any type and attachment values the caller sent. It forces
            // "pdf" and attachment delivery.
            if (pdfContentsOnly)
            {
                type = "pdf";
                attachment = true;
            }

            var report = ServiceLocator<IReportTemplateServices>.Instance.Execute(projectId, subjectId, encounterId, id);
            // A dummy file name is built so the extension lookup can find the media type, for
            // example type "pdf" becomes "a.pdf". A null type leaves mediaType null, and null is
            // passed to GetResponse.
            var mediaType = type == null ? null : HttpUtils.GetMediaType(String.Format("a.{0}", type));
            return ReportsController.GetResponse(Request, report, mediaType, attachment);
        }
    }
}
