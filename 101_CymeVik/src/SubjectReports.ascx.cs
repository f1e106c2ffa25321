/*
 * Shows the report templates available for one subject, split into project-level templates and
 * templates tied to an encounter interval. It also builds the parameter set passed to each report.
 * The subject's encounters are loaded on first access and then served from the data cache under
 * EncounterListCache. Both template lists come from the bound entity's template and
 * template-interval tables and are sorted by display name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Reports;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public partial class Reports_Controls_SubjectReports : EntityUserControl<SubjectReportTemplateDataSet>
{
    public const string EncounterListCache = "EncounterListCache";

    public int SubjectId { get; set; }

    public List<EncounterDataSet.EncounterRow> Encounters
    {
        get
        {
            // The list is fetched only when the cache lacks the key, and later reads return the
            // cached list.
            if (!DataCache.Contains(EncounterListCache))
            {
                var list = EncounterManager.SelectListData((int)ProjectId, SubjectId, false);
                DataCache.AddCachedObject(EncounterListCache, list);
            }
            return DataCache.GetCachedObject<List<EncounterDataSet.EncounterRow>>(EncounterListCache);
        }
    }

    protected IList<SubjectReportTemplateDataSet.SubjectReportTemplateRow> GetProjectReports()
    {
        var entity = Entity;
        // A template counts as project-level only if no interval row references it. For example,
        // templates 1, 2 and 3 with an interval row only for 2 give templates 1 and 3.
        var encounterTemplateIds = entity.SubjectReportTemplateInterval.Select(srt => srt.SubjectReportTemplateId).ToList();
        var reportIds = entity.SubjectReportTemplate.Where(srt => !encounterTemplateIds.Contains(srt.SubjectReportTemplateId)).Select(sri => sri.SubjectReportTemplateId);
        var reports = entity.SubjectReportTemplate.Where(pst => reportIds.Contains(pst.SubjectReportTemplateId)).ToList();

        return reports.OrderBy(r => r.DisplayName).ToList();
    }

    protected IList<SubjectReportTemplateDataSet.SubjectReportTemplateRow> GetEncounterReports(int intervalId)
    {
        var entity = Entity;
        // A template mapped to several intervals appears in the list for each of those intervals.
        var reportIds = entity.SubjectReportTemplateInterval.Where(srt => srt.IntervalId == intervalId).Select(sri => sri.SubjectReportTemplateId);
        var reports = entity.SubjectReportTemplate.Where(pst => reportIds.Contains(pst.SubjectReportTemplateId)).ToList();

        return reports.OrderBy(r => r.DisplayName).ToList();
    }

    protected Dictionary<string, object> GetReportParameters(SubjectReportTemplateDataSet.SubjectReportTemplateRow row, EncounterDataSet.EncounterRow encounterRow)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("SubjectId", SubjectId);
        parameters.Add("ProjectId", ContextManager.Current.CurrentProjectId);
        // EncounterId and Description are added only when present, so a report sees those keys
        // missing rather than null.
        if (encounterRow != null)
        {
            parameters.Add("EncounterId", encounterRow.EncounterId);
        }
        parameters.Add("ReportType", ReportType.Subject);
        parameters.Add("Name", row.DisplayName);
        if (!row.IsDescriptionNull())
        {
            parameters.Add("Description", row.Description);
        }
        return parameters;
    }
}
