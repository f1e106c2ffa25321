/*
 * Supplies the data and links for the subject home overview: a greeting, the subject's variable
 * group summaries, and the universal reports offered as PDF downloads. Its entity is the interval
 * encounter collection. The subject, the summaries and the reports are fetched from the shared
 * DataCache through named loaders. The greeting picks a resource template based on whether a name
 * exists and is shown, then fills in the subject's fields. VariableGroupSummary_GetData and
 * VariableGroupSummary_CreateUrl act as the data source and link builder for the embedded summary
 * control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Batch;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Reports;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Applications;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Reports;
using CymeVik.Business.SubjectsNS;
using CymeVik.Web.UI.Core;

public partial class SubjectHome_Controls_Home : EntityUserControl<IntervalEncounterCollection>
{
    protected SubjectHome_Controls_VariableGroupSummary VariableGroupSummary;
    protected CymeVik.Web.UI.App_Code.IntervalEncounterListView FollowUpSchedule;
    protected PlaceHolder itemPlaceHolder;

    protected string Introduction
    {
        get
        {
            // The named template needs a shown name and at least one non-empty name part. Example:
            // empty first name, set last name and names shown gives "SubjectHomeOverviewTemplate".
            // If IsSubjectNameShown is false, the NoName template is used whatever the names are.
            string headerText =
                ResourceContext.ResourceProvider.GetText(ResourceType.Label, 
                    ( !string.IsNullOrEmpty(Subject.FirstName) || !string.IsNullOrEmpty(Subject.LastName) ) && Project.IsSubjectNameShown
                        ? "SubjectHomeOverviewTemplate" : "SubjectHomeOverviewTemplateNoName");

            var userName = CymeVik.Web.UI.Security.CymeVikPrincipal.Current.SecurityContext.Username;

            return SubjectDataEntryTemplateUtils.ReplaceSubjectFields(Project.IsSubjectNameShown, headerText, userName, Subject);
        }
    }

    private Subject Subject
    {
        get { return DataCache.GetCachedObject<int, IList<CymeVik.Common.Core.Security.UserRoleAssignment>, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData); }
    }

    protected IList<IDescriptiveEntity> UniversalReports
    {
        get
        {
            // The first access loads the list, sorts it by name and replaces the cached copy.
            // Later reads return the sorted list without sorting it again.
            if (!DataCache.Contains(SubjectReportDataLoaders.UniversalReports))
            {
                var universalReports = DataCache.GetCachedObject<int, bool, IList<IDescriptiveEntity>>(SubjectReportDataLoaders.UniversalReports);

                universalReports = universalReports.OrderBy(e => e.Name).ToList();

                DataCache.ReplaceCachedObject(SubjectReportDataLoaders.UniversalReports, universalReports);
            }

            return DataCache.GetCachedObject<int, bool, IList<IDescriptiveEntity>>(SubjectReportDataLoaders.UniversalReports);
        }
    }

    protected List<SubjectVariableGroupSummary> VariableGroupSummaries
    {
        get { return DataCache.GetCachedObject<int, int, int, List<SubjectVariableGroupSummary>>(SubjectsDataLoaders.ProjectVariableGroupSummary); }
    }

    #region Object data source
    #region VariableGroupSummary

    protected List<SubjectVariableGroupSummary> VariableGroupSummary_GetData()
    {
        return VariableGroupSummaries;
    }

    protected UrlCreator VariableGroupSummary_CreateUrl(int variableGroupId)
    {
        var pageLink = PageLinks.SubjectHome.VariableGroupUpdate;
        var subjectId = Subject.SubjectId;
        var projectId = ProjectId.Value;
        // Both ids are null, so VariableGroupUpdate treats the link as project-level editing,
        // since its IsEncounter depends only on IntervalId.
        int? intervalId = null, encounterId = null;

        return pageLink.VariableGroupUpdateUrlCreator(subjectId, projectId, intervalId, encounterId, variableGroupId, true);
    }

    #endregion

    /// <summary>
    /// Encounter id and description are added only when present, so absent values never enter the
    /// parameter set. Unlike ReportUrl in ViewReport, this returns the UrlCreator without calling
    /// Create, leaving that to the caller.
    /// </summary>
    protected UrlCreator GetReportPdfUrlCreator(IDescriptiveEntity descriptiveEntity, int? encounterId)
    {
        var @params = new Dictionary<string, object>();

        @params.Add("SubjectId", Subject.SubjectId);
        @params.Add("ProjectId", ContextManager.Current.CurrentProjectId);
        if (encounterId.HasValue) @params.Add("EncounterId", encounterId);
        @params.Add("ReportType", ReportType.SubjectReport);
        @params.Add("Name", descriptiveEntity.Name);
        if (!string.IsNullOrEmpty(descriptiveEntity.Description)) @params.Add("Description", descriptiveEntity.Description);

        return PageLinks.Reports.Binary.UrlCreator(descriptiveEntity.EntityId, ReportOutputType.PDF, true, @params);
    }
    #endregion
}
