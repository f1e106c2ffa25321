using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;

using CymeVik.Business.Pdf;
using CymeVik.Business.Services;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Http;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using Locator = CymeVik.Business.Services.Locator;
using ReportModel = CymeVik.Web.Services.Models.ReportModel;
using HttpUtils = CymeVik.Common.Http.HttpUtils;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    /// <summary>
    /// The route value "id" is mapped to a PrimaryDataSet for authorization.
    /// </summary>
    [MapAuthorizationParameter(EntityType.PrimaryDataSet, "id")]
    public class ReportsController : ApiController
    {
        /// <summary>
        /// Retrieves all the Universal Reports for the given Subject, as suggested by the ControllerReportId 
        /// property.
        /// </summary>
        /// <param name="subjectId">the ID of the Subject for which Reports are being retrieved.</param>
        [CymeVikAuthorize(new[] { UserPermission.CalendarFullManager, UserPermission.SubjectReportManagement, UserPermission.Participation, UserPermission.LimitedParticipation })]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/reports")]
        public IEnumerable<ReportModel> GetSubjectList(int customerId, int projectId, int subjectId)
        {
            // If a User(subject) does NOT have CalendarFullManager (ie, limited participation), 
            // then don't automatically include prospects (gh 30653)
            var prospectsLoaded = CymeVikPrincipal.Current.SecurityContext.HasPermissions(customerId, projectId, null, UserPermission.CalendarFullManager);

            // The projection is lazy, so each ReportModel is built when the response is
            // serialized.
            return Locator.ServiceLocator<IReportServices>.Instance.GetUniversalReports(projectId, prospectsLoaded)
                .Select(v => new ReportModel(v));
        }

        /// <summary>
        /// Retrieves all the Encounter-based Reports for the given Subject, as suggested by the 
        /// ControllerReportId property and using the Subject's current Encounter.
        /// </summary>
        /// <param name="subjectId">the ID of the Subject for which Reports are being retrieved.</param>
        /// <param name="intervalId">the intervalId for the reports to retrieve.</param>
        [CymeVikAuthorize(new[] { UserPermission.CalendarFullManager, UserPermission.SubjectReportManagement, UserPermission.Participation, UserPermission.LimitedParticipation })]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/intervals/{intervalId:int}/reports")]
        public IEnumerable<ReportModel> GetEncounterList(int customerId, int projectId, int subjectId, int intervalId)
        {
            // If a User(subject) does NOT have CalendarFullManager (ie, limited participation), 
            // then don't automatically include prospects (gh 30653)
            var prospectsLoaded = CymeVikPrincipal.Current.SecurityContext.HasPermissions(customerId, projectId, null, UserPermission.CalendarFullManager);

            return Locator.ServiceLocator<IReportServices>.Instance.GetIntervalReports(projectId, intervalId, prospectsLoaded)
                .Select(v => new ReportModel(v));
        }

        /// <summary>
        /// Retrieves all the non-Universal Reports for a given Customer's Project.
        /// </summary>
        [CymeVikAuthorize(new[] { UserPermission.UserManager })]
        [Route("customers/{customerId:int}/projects/{projectId:int}/reports")]
        public IEnumerable<ReportModel> GetProjectReportList(int customerId, int projectId)
        {
            // The list is filtered for the calling user, not for the subject.
            return Locator.ServiceLocator<IReportServices>.Instance
                .GetProjectReports(CymeVikPrincipal.Current.UserId, projectId)
                .Select(v => new ReportModel(v));
        }

        /// <summary>
        /// Executes the given Report for the given Subject. 
        /// This call will retrieve the given report and if an Output Form was created for that Report, then this
        /// call would assign them to the Report as Forms. 
        /// </summary>
        /// <param name="subjectId">the ID of the Subject for which to build the Report.</param>
        /// <param name="id">the ID of the Report to execute</param>
        /// <returns>a Report.</returns>
        [CymeVikAuthorize(new[] { UserPermission.CalendarFullManager, UserPermission.SubjectReportManagement, UserPermission.Participation, UserPermission.LimitedParticipation })]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/reports/{id:int}")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{encounterId:int}/reports/{id:int}")]
        public HttpResponseMessage GetSubjectReport(int customerId, int projectId, int subjectId, int id, int? encounterId = null, string type = null, bool attachment = false)
        {
            // The activity is recorded before execution, so a request whose report fails to run is
            // still logged.
            Locator.ServiceLocator<ISystemServices>.Instance.RecordUserActivity(CymeVikPrincipal.Current.UserId, customerId, projectId, "Application Execute Subject Report", id, encounterId);
            // Only PDF requests get an authorization token from the current session. It is passed
            // to report execution, and other types pass null.
            var token = type == "pdf" ? WebApiUtils.GetAuthorizationToken(CymeVikPrincipal.Current.Session.SessionId) : null;
            var report = Locator.ServiceLocator<IReportTemplateServices>.Instance.Execute(projectId, subjectId, encounterId, id, token);
            // A dummy file name is built so the media type can be looked up from the extension.
            // For example, type "pdf" gives "a.pdf". With no type, the report is returned as a
            // data model.
            var mediaType = type == null ? null : HttpUtils.GetMediaType("a." + type);
            return GetResponse(Request, report, mediaType, attachment);
        }

        /// <summary>
        /// Executing a Report for which no Subject is given is not available; this call always responds with Not Found.
        /// </summary>
        [CymeVikAuthorize(new[] { UserPermission.CalendarFullManager, UserPermission.SubjectReportManagement, UserPermission.Participation, UserPermission.LimitedParticipation })]
        [Route("customers/{customerId:int}/projects/{projectId:int}/reports/{id:int}")]
        public HttpResponseMessage GetProjectReport(int customerId, int projectId, int id, string type = null, bool attachment = false)
        {
            // The parameters are kept only so the route binds. The result is always 404.
            return new HttpResponseMessage(HttpStatusCode.NotFound);
        }

        /// <summary>
        /// A null mediaType gives a serialized ExecutedReportModel. Any other value gives a file
        /// body with a content-type header, and the download header is added only when attachment
        /// is true.
        /// </summary>
        internal static HttpResponseMessage GetResponse(HttpRequestMessage request, Business.Reports.CymeVikReport report, string mediaType, bool attachment)
        {
            HttpResponseMessage response;
            if (mediaType == null)
            {
                var model = new ExecutedReportModel(report);
                response = request.CreateResponse(HttpStatusCode.OK, model);
            }
            else
            {
                response = new HttpResponseMessage(HttpStatusCode.OK);
                // The file name is built for every media type, though it is used only when
                // attachment is true.
                var fileName = AddFileExtension(report.Name, mediaType);
                if (mediaType == "application/pdf")
                {
                    var creator = new PdfCreator();
                    // The stream is handed to StreamContent, which reads it when the response is
                    // sent.
                    var stream = creator.CreateStream(report);
                    response.Content = new StreamContent(stream);
                }
                else if (mediaType == "text/html" || mediaType == "application/msword" || mediaType == "application/vnd.openxmlformats-officedocument.wordprocessingml.document" || mediaType == "application/vnd.ms-excel" || mediaType == "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet")
                {
                    // The HTML, Word and Excel types all get the same HTML document. Only the
                    // content-type header set below tells them apart.
                    var content = "<!DOCTYPE html><html><body>" + report.Body + "</body></html>";
                    response.Content = new StringContent(content);
                }
                else
                {
                    // A type that maps to any other media type ends the request with an exception.
                    throw new System.Exception("Unsupported Media Type: " + mediaType);
                }

                if (attachment)
                {
                    HttpUtils.AddAttachmentHeader(response, fileName);
                }
                // The media type header is set after the content is assigned, because it is
                // applied to that content.
                HttpUtils.AddMediaTypeHeader(response, mediaType);
            }

            return response;
        }

        /// <summary>
        /// Spaces become underscores, and the extension is added only if it is not already there.
        /// For example, "Visit Summary" with application/pdf, where the helper gives "pdf", becomes
        /// "Visit_Summary.pdf".
        /// </summary>
        private static string AddFileExtension(string name, string mediaType)
        {
            var newName = name.Replace(" ", "_");
            var extension = "." + HttpUtils.GetFileExtensionFromMediaType(mediaType);
            // This check keeps a name that already ends in the extension from getting it twice, as
            // in "a.pdf.pdf". The comparison is case-sensitive.
            if (!newName.EndsWith(extension))
            {
                newName += extension;
            }
            return newName;
        }
    }
}
