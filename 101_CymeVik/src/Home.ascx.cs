/*
 * Builds the subject home summary across a subject's intervals. It shows an introduction from a
 * resource template, universal reports sorted by name with PDF links, and the project's variable
 * group summaries with edit links not tied to any interval or encounter. The subject, reports and
 * summaries are read from the page's DataCache through named loaders, so the hosting page's cache
 * parameters decide which subject and project they describe.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Business.IntervalsNS;
using System.Collections.Generic;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.Reports;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Reports;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.DateAndTime;
using CymeVik.Business.SubjectsNS;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Core.Applications;
using CymeVik.Business.Variables;
using CymeVik.Business.Email;
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.App_Code;

public partial class SubjectHome_Controls_Home : EntityUserControl<IntervalEncounterCollection>
{
    protected SubjectHome_Controls_VariableGroupSummary VariableGroupSummary;
    protected IntervalEncounterListView FollowUpSchedule;
    protected PlaceHolder itemPlaceHolder;

    protected string Introduction
    {
        get
        {
            // The template starts empty, so the resource text is always used, chosen by whether
            // the project shows subject names; no interval name is passed to the field
            // replacement.
            var template = "";
            if (string.IsNullOrEmpty(template))
            {
                if (Project.IsSubjectNameShown)
                    template = ApplicationContext.ResourceProvider.GetText(ResourceType.Email, "SubjectHomeOverviewTemplate");
                else
                    template = ApplicationContext.ResourceProvider.GetText(ResourceType.Email, "SubjectHomeOverviewTemplateNoName");
            }
            var project = ContextManager.Current.CurrentProject;
            var loginName = SessionManager.AuthorizationContext.LoginResult.LoginName;
            return EmailUtils.ReplaceSubjectFields(template, project, loginName, Subject);
        }
    }

    private Subject Subject
    {
        get
        {
            return DataCache.GetCachedObject<int, ProjectRoles, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
        }
    }

    protected IList<IDescriptiveEntity> UniversalReports
    {
        get
        {
            // On the first read from a cache, the loaded list is ordered by Name and written back
            // over the cached entry with ReplaceCachedObject, so the final read returns the list
            // in name order.
            if (!DataCache.Contains(SubjectReportDataLoaders.UniversalReports))
            {
                var list = DataCache.GetCachedObject<int, bool, IList<IDescriptiveEntity>>(SubjectReportDataLoaders.UniversalReports);
                list = list.OrderBy(e => e.Name).ToList();
                DataCache.ReplaceCachedObject(SubjectReportDataLoaders.UniversalReports, list);
            }
            return DataCache.GetCachedObject<int, bool, IList<IDescriptiveEntity>>(SubjectReportDataLoaders.UniversalReports);
        }
    }

    protected List<SubjectVariableGroupSummary> VariableGroupSummaries
    {
        get
        {
            // This uses the same loader and three int parameters that the hosting default page
            // reads for its own visibility check.
            return DataCache.GetCachedObject<int, int, int, List<SubjectVariableGroupSummary>>(SubjectsDataLoaders.ProjectVariableGroupSummary);
        }
    }

    protected List<SubjectVariableGroupSummary> VariableGroupSummary_GetData()
    {
        return VariableGroupSummaries;
    }

    protected UrlCreator VariableGroupSummary_CreateUrl(int variableGroupId)
    {
        // Null interval and encounter ids make these edit links project-level, and true is passed
        // where the encounter overview passes its due-range flag.
        return PageLinks.SubjectHome.VariableGroupUpdate.VariableGroupUpdateUrlCreator(Subject.SubjectId, ProjectId.Value, null, null, variableGroupId, true);
    }

    /// <summary>
    /// This report link builder matches the one in the encounter overview: EncounterId and
    /// Description are added only when they have values.
    /// </summary>
    protected UrlCreator GetReportPdfUrlCreator(IDescriptiveEntity descriptiveEntity, int? encounterId)
    {
        var extraParameterDictionary = new Dictionary<string, object>();
        //reportbinary creator params
        extraParameterDictionary.Add("SubjectId", Subject.SubjectId);
        extraParameterDictionary.Add("ProjectId", ContextManager.Current.CurrentProjectId);
        if (encounterId.HasValue)
        {
            extraParameterDictionary.Add("EncounterId", encounterId);
        }
        extraParameterDictionary.Add("ReportType", ReportType.SingleSubject);
        extraParameterDictionary.Add("Name", descriptiveEntity.Name);
        if (!String.IsNullOrEmpty(descriptiveEntity.Description))
        {
            extraParameterDictionary.Add("Description", descriptiveEntity.Description);
        }
        return PageLinks.Reports.Binary.UrlCreator(descriptiveEntity.EntityId, ReportOutputType.Pdf, true, extraParameterDictionary);
    }
}
