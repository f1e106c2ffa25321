/*
 * Serves summaries of a project's subject report templates, each paired with the ids of the
 * intervals linked to it. Both actions load the full template list and the template-interval pairs
 * from the report template service, then build ReportTemplateSummaryModel objects. When the caller
 * holds Project_DataEntry_CanViewSelfReport, templates not marked AvailableToSubjects are left
 * out, so that permission narrows rather than widens what is returned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class ReportTemplateSummariesController : ApiController
    {
        [CymeVikAuthorize(
                UserPermission.RecordData_AddMaintain, UserPermission.Project_DataEntry_CanGenerateSubjectReport, UserPermission.Project_DataEntry_CanViewSubjectReports,
                UserPermission.Project_DataEntry_RecordOwnEnteredData, UserPermission.Project_DataEntry_RecordAllEnteredData, UserPermission.Project_DataEntry_CanViewSelfReport)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/reportTemplateSummaries/{reportId:int}")]
		public ReportTemplateSummaryModel Get(int customerId, int projectId, int reportId)
        {
	        var result = ServiceLocator<IReportTemplateServices>.Instance.GetList(projectId, true);
            // Holding this permission turns the filter on; a user without it sees every template.
            bool filterSelfReport = CymeVikPrincipal.Current.SecurityContext.HasPermissions(customerId, projectId, null, UserPermission.Project_DataEntry_CanViewSelfReport);
	        // Linear search for the requested id; the first matching template that passes the
	        // filter is returned.
	        foreach (var t in result.SubjectReportTemplate)
	        {
		        var templateId = t.SubjectReportTemplateId;
                if (t.SubjectReportTemplateId != reportId)
                {
                    continue;
                }
                
                // A matching but hidden template is skipped, so the action returns null for it
                // just as for an unknown id.
                if (filterSelfReport && !t.AvailableToSubjects)
                {
                    continue;
                }
                // Where and Select are lazy, so the interval ids are read only when the model or
                // the serializer enumerates them.
                var intervals = result.SubjectReportTemplateInterval.Where(i => i.SubjectReportTemplateId == templateId).Select(i => i.IntervalId);
                return new ReportTemplateSummaryModel(t, intervals);
	        }
	        // Null when no template matched the id or every match was filtered out.
	        return null;
        }

        [CymeVikAuthorize(
            UserPermission.RecordData_AddMaintain, UserPermission.Project_DataEntry_CanGenerateSubjectReport, UserPermission.Project_DataEntry_CanViewSubjectReports, 
            UserPermission.Project_DataEntry_RecordOwnEnteredData, UserPermission.Project_DataEntry_RecordAllEnteredData, UserPermission.Project_DataEntry_CanViewSelfReport)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/reportTemplateSummaries/")]
        public IEnumerable<ReportTemplateSummaryModel> GetList(int customerId, int projectId)
        {
            var result = new List<ReportTemplateSummaryModel>();
            var reportSummaries = ServiceLocator<IReportTemplateServices>.Instance.GetList(projectId, true);
            bool filterSelfReport = CymeVikPrincipal.Current.SecurityContext.HasPermissions(customerId, projectId, null, UserPermission.Project_DataEntry_CanViewSelfReport);
            foreach (var t in reportSummaries.SubjectReportTemplate)
            {
                var templateId = t.SubjectReportTemplateId;
                // Same self-report filter as in Get; for example, three templates with one not
                // available to subjects yield two summaries for a self-report user.
                if (filterSelfReport && !t.AvailableToSubjects)
                {
                    continue;
                }
                var intervals = reportSummaries.SubjectReportTemplateInterval.Where(i => i.SubjectReportTemplateId == templateId).Select(i => i.IntervalId);
                var reportTemplateSummaryModel = new ReportTemplateSummaryModel(t, intervals);
                result.Add(reportTemplateSummaryModel);
            }

            return result;
        }
    }
}
