/*
 * Serves a project's query report, filtered by optional site and status ids, as either a
 * serialized QueryReportModel or an Excel workbook. GetReport validates the type, fetches the
 * report details for the current user and picks the response form. GetExcelResponse writes Summary
 * and Details worksheets to a temporary file stream, formatted with the user's date format
 * preference. It then returns that stream as the response body.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using CymeVik.Common.Core.Utils;
using System.Web.Http;
using CymeVik.Business.Config;
using CymeVik.Business.Core.Excel;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Http;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class QueryReportController : ApiController
    {
        [CymeVikAuthorize(UserPermission.ViewComplianceAndAuditTrackingReports)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/queries/report")]
        public HttpResponseMessage GetReport(int customerId, int projectId, [FromUri]int[] siteIds = null, [FromUri]int[] statusIds = null, string type = null, bool attachment = false)
        {
            // Only a null or empty type or exactly "xlsx" gets past this check, so "XLSX" or "csv"
            // throw.
            ValidateType(type);
            int userId = CymeVikPrincipal.Current.UserId;
            var reportModel = new QueryReportModel(ServiceLocator<IQueryServices>.Instance.GetReportDetails(userId, projectId, siteIds, statusIds));
            // A null or empty type returns the model through content negotiation, while "xlsx"
            // returns the workbook.
            if (string.IsNullOrEmpty(type))
            {
                return Request.CreateResponse(HttpStatusCode.OK, reportModel);
            }
            else
            {
                return GetExcelResponse(userId, customerId, Request, reportModel, attachment);
            }
        }

        internal static HttpResponseMessage GetExcelResponse(int userId, int customerId, HttpRequestMessage request, QueryReportModel reportModel, bool attachment)
        {
            string fileName = "QueryReport." + HttpUtils.GetFileExtensionFromMediaType(HttpUtils.MediaType.Excel);
            IEnumerable<QueryReportModel.DetailForExcel> dataSourceDetails = reportModel.Details.Select(d => new QueryReportModel.DetailForExcel(d));

            // The date format preference may be missing, in which case the null-conditional hands
            // ExcelCreator a null value.
            var userPreferenceValue = ServiceLocator<IUserPreferenceServices>.Instance.Get(customerId, userId, Business.UserNS.UserPreference.Key.GlobalPreferences, Business.UserNS.UserPreference.SubKey.GlobalPreferences_DateFormat);
            var stream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
            var creator = new ExcelCreator(userPreferenceValue?.Value);

            creator.AddWorksheet("Summary", typeof(QueryReportModel.Summary), reportModel.Summaries);
            // Pairs the ProjectSpecificId name with ProjectId for the Details sheet.
            var mapping = new Dictionary<string, string> { { "ProjectSpecificId", "ProjectId" } };
            creator.AddWorksheet("Details", typeof(QueryReportModel.DetailForExcel), dataSourceDetails, mapping);

            creator.Save(stream);

            var response = new HttpResponseMessage(HttpStatusCode.OK);
            response.Content = new StreamContent(stream);

            // The attachment header with the file name is added only when requested, while the
            // Excel media type is always set.
            if (attachment) HttpUtils.AddAttachmentHeader(response, fileName);
            HttpUtils.AddMediaTypeHeader(response, HttpUtils.MediaType.Excel);

            return response;
        }

        private static void ValidateType(string type)
        {
            if (!string.IsNullOrEmpty(type) && type != "xlsx")
                throw new System.Exception("Type 'xlsx' is the only supported type, but call was made with type: " + type);
        }
    }
}
