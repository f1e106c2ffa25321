/*
 * Splits a subject's report templates into two groups, each sorted by display name. Encounter
 * reports are templates linked to an interval, or templates using the EncounterDate or
 * IntervalName system variable outside an encounter collection. Project reports are all the
 * remaining templates. GetEncounterReportIds is the shared classifier: GetProjectReports calls it
 * with no interval, and GetEncounterReports calls it with a specific interval. Encounter rows for
 * the subject are loaded once into the DataCache, and GetReportParameters builds the name/value
 * set passed with a report request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Reports;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Reports;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using Enum = System.Enum;

public class Reports_Controls_SubjectReports : EntityUserControl<SubjectReportTemplateDataSet>
{
    /// <summary>
    /// Key under which the subject's encounter rows are stored in the DataCache.
    /// </summary>
    public const string EncounterListCache = "EncounterListCache";

    protected ListView ProjectReportsListView;
    protected ListView EncounterReportsListView;

    public int SubjectId { get; set; }

    public List<EncounterDataSet.EncounterRow> Encounters
    {
        get
        {
            // Loaded on the first access only, so SubjectId and ProjectId must be set before then.
            // ProjectId.Value throws if there is no project.
            if (!DataCache.Contains(EncounterListCache))
            {
                var encounterRows = EncounterManager.SelectListData(ProjectId.Value, SubjectId, false);
                DataCache.AddCachedObject(EncounterListCache, encounterRows);
            }

            return DataCache.GetCachedObject<List<EncounterDataSet.EncounterRow>>(EncounterListCache);
        }
    }

    protected IList<SubjectReportTemplateDataSet.SubjectReportTemplateRow> GetEncounterReports(int intervalId)
    {
        var subjectReport = Entity;
        // Example: template 1 is linked to interval 5, template 2 uses an EncounterDate alias, and
        // template 3 has neither. GetEncounterReports(5) returns {1,2}, GetEncounterReports(7)
        // returns {2}, and GetProjectReports returns {3}.
        IEnumerable<int> encounterTemplateIds = GetEncounterReportIds(subjectReport, intervalId);

        // encounterTemplateIds is a deferred query, so each Contains call re-scans the interval
        // and alias tables. Duplicate ids do not change the result.
        var list = subjectReport.SubjectReportTemplate.Where(pst => encounterTemplateIds.Contains(pst.SubjectReportTemplateId));
        return list.OrderBy(r => r.DisplayName).ToList();
    }

    protected IList<SubjectReportTemplateDataSet.SubjectReportTemplateRow> GetProjectReports()
    {
        var subjectReport = Entity;
        // Passing null counts a link to any interval, so every interval-linked template is
        // excluded from the project list.
        IEnumerable<int> encounterTemplateIds = GetEncounterReportIds(subjectReport, null);

        var list = subjectReport.SubjectReportTemplate.Where(pst => !encounterTemplateIds.Contains(pst.SubjectReportTemplateId));
        return list.OrderBy(r => r.DisplayName).ToList();
    }

    protected Dictionary<string, object> GetReportParameters(SubjectReportTemplateDataSet.SubjectReportTemplateRow row,
                                                             EncounterDataSet.EncounterRow encounterRow)
    {
        var dictionary = new Dictionary<string, object>();

        dictionary.Add("SubjectId", SubjectId);
        // The project id comes from the request context as a nullable value, not from the
        // control's ProjectId.
        dictionary.Add("ProjectId", ContextManager.Current.CurrentProjectId);

        // EncounterId is added only for encounter-level reports; project reports are called with a
        // null row.
        if (encounterRow != null)
        {
            dictionary.Add("EncounterId", encounterRow.EncounterId);
        }

        dictionary.Add("ReportType", ReportType.SubjectReport);
        dictionary.Add("Name", row.DisplayName);
        // Description is left out entirely when the database value is null.
        if (!row.IsDescriptionNull())
        {
            dictionary.Add("Description", row.Description);
        }

        return dictionary;
    }

    private static IEnumerable<int> GetEncounterReportIds(SubjectReportTemplateDataSet reportData, int? intervalId)
    {
        // A null intervalId matches every interval link; otherwise only links to that interval
        // match.
        var templatesDependentOnIntervals =
            reportData.SubjectReportTemplateInterval.Where(srt => intervalId == null || srt.IntervalId == intervalId.Value).Select(
                srt => srt.SubjectReportTemplateId);

        // Alias-based templates are included whatever interval is asked for.
        var templatesDependntOnEncounterDateIntervalName =
            reportData.SubjectReportTemplateAlias.Where(
                a =>
                !a.IsPartOfEncounterCollection
                &&
                (a.SystemVariableId == SystemVariableEnum.EncounterDate.IntValue || a.SystemVariableId == SystemVariableEnum.IntervalName.IntValue)).
                Select(a => a.SubjectReportTemplateId);


        // The concatenation can repeat an id; callers use it only through Contains.
        return templatesDependentOnIntervals.Concat(templatesDependntOnEncounterDateIntervalName);
    }
}
