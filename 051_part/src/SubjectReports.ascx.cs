/*
 * Sorts subject report templates into project-level reports and per-interval encounter reports,
 * each ordered by display name. It also builds the named parameters for running a chosen report. A
 * template counts as an encounter report if any interval row references it, and as a project
 * report otherwise. Encounter rows are read through the shared data cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using CymeVik.Business.Reports;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Data.Xsd;
using CymeVik.Common.Exceptions;
using CymeVik.Core.Utilities;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation.Pages;

public partial class Reports_Controls_SubjectReports : EntityUserControl<SubjectReportTemplateDataSet>
{
    protected System.Web.UI.WebControls.ListView ProjectReportsListView;
    protected System.Web.UI.WebControls.ListView EncounterReportsListView;

    new protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    new protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    public int SubjectId{ get; set; }
    /// <summary>
    /// Each read asks DataCache for the list through the EncounterList loader, not from a field on
    /// this control.
    /// </summary>
    public List<EncounterDataSet.EncounterRow> Encounters { get { return DataCache.GetCachedObject<int, int, List<EncounterDataSet.EncounterRow>>(EncounterDataLoaders.EncounterList); } }

    protected IList<SubjectReportTemplateDataSet.SubjectReportTemplateRow> GetProjectReports()
    {
        var srt = Entity;
        // Any template id that appears in the interval table is kept out of the project list. For
        // templates 1, 2 and 3 where only 2 has an interval row, the project reports are 1 and 3.
        var encounterTemplateIds = srt.SubjectReportTemplateInterval.Select(x => x.SubjectReportTemplateId).ToList();
        var reportIds = srt.SubjectReportTemplate.Where(x => !encounterTemplateIds.Contains(x.SubjectReportTemplateId)).Select(sri => sri.SubjectReportTemplateId);
        
        var reports = srt.SubjectReportTemplate.Where(pst => reportIds.Contains(pst.SubjectReportTemplateId)).ToList();
        return reports.OrderBy(r=>r.DisplayName).ToList();
    }

    protected IList<SubjectReportTemplateDataSet.SubjectReportTemplateRow> GetEncounterReports(int intervalId)
    {
        var templates = Entity;
        // Filtering the templates by the matching ids lists each template once, even if several
        // interval rows link it to this interval.
        var reportIds = templates.SubjectReportTemplateInterval.Where(srt => srt.IntervalId == intervalId).Select(sri => sri.SubjectReportTemplateId);

        var reports = templates.SubjectReportTemplate.Where(pst => reportIds.Contains(pst.SubjectReportTemplateId)).ToList();
        return reports.OrderBy(r => r.DisplayName).ToList();
    }

    protected Dictionary<string, object> GetReportParameters(SubjectReportTemplateDataSet.SubjectReportTemplateRow row, EncounterDataSet.EncounterRow encounterRow)
    {
        var dict = new Dictionary<string, object>();
        dict.Add("SubjectId", SubjectId);
        // The nullable current project id is stored as it is, so the value is null when no project
        // is set.
        dict.Add("ProjectId", ContextManager.Current.CurrentProjectId);
        // Pass a null encounter for project-level reports, and the EncounterId key is then left
        // out.
        if (encounterRow != null)
        {
            dict.Add("EncounterId", encounterRow.EncounterId);
        }
        dict.Add("ReportType", ReportType.SUBJECT);
        dict.Add("Name", row.DisplayName);
        // A null description leaves the Description key out of the dictionary entirely, rather
        // than storing a null value.
        if (!row.IsDescriptionNull())
        {
            dict.Add("Description", row.Description);
        }
        return dict;
    }
}
