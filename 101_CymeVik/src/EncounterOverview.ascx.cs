/*
 * Shows one interval encounter to a signed-in subject: an introduction built from a text template,
 * links to PDF reports, and a summary of the encounter's variable groups with links to edit each
 * group. The subject, the report lists and the introduction's inputs are read from the page's
 * DataCache through named loaders, keyed by the cache parameters that the hosting page sets. The
 * two VariableGroupSummary_ methods supply rows and edit links in the list type and
 * CreateUrlDelegate signature that the nested summary control uses.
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

public partial class SubjectHome_Controls_EncounterOverview : EntityUserControl<IntervalEncounter>
{
    protected SubjectHome_Controls_VariableGroupSummary VariableGroupSummary;
    protected HtmlGenericControl Hr1;

    protected IList<IDescriptiveEntity> EncounterReports
    {
        get
        {
            return DataCache.GetCachedObject<int, int, bool, IList<IDescriptiveEntity>>(SubjectReportDataLoaders.IntervalReports);
        }
    }

    protected string Introduction
    {
        get
        {
            string template =Entity.SubjectDataEntryInstructionTemplate;
            // The interval's own instruction template wins; only when it is null or empty does the
            // text fall back to a resource template, picked by whether the project shows subject
            // names.
            if (string.IsNullOrEmpty(template))
            {
                if (Project.IsSubjectNameShown)
                    template = ApplicationContext.ResourceProvider.GetText(ResourceType.Email, "SubjectHomeOverviewTemplate");
                else
                    template = ApplicationContext.ResourceProvider.GetText(ResourceType.Email, "SubjectHomeOverviewTemplateNoName");
            }
            var project = ContextManager.Current.CurrentProject;
            var loginName = SessionManager.AuthorizationContext.LoginResult.LoginName;
            // Subject fields in the template are filled from the current project, the login name,
            // the cached subject and this encounter's interval name.
            return EmailUtils.ReplaceSubjectFields(template, project, loginName, Subject, Entity.IntervalName);

        }
    }

    protected Subject Subject
    {
        get
        {
            return DataCache.GetCachedObject<int, ProjectRoles, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
        }
    }

    protected int SubjectId
    {
        // Reading Value throws InvalidOperationException when the login has no linked subject, so
        // this property assumes a subject login.
        get { return SessionManager.AuthorizationContext.LoginResult.UsersSubjectId.Value; }
    }

    protected IList<IDescriptiveEntity> UniversalReports
    {
        get
        {
            return DataCache.GetCachedObject<int, bool, IList<IDescriptiveEntity>>(SubjectReportDataLoaders.UniversalReports);
        }
    }

    protected UrlCreator GetReportPdfUrlCreator(IDescriptiveEntity descriptiveEntity, int? encounterId)
    {
        // Builds the link to a single-subject PDF report: subject, project, report type and name
        // always go into the extra parameters, while EncounterId and Description are added only
        // when present, so a null encounterId leaves EncounterId out entirely.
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

    protected List<SubjectVariableGroupSummary> VariableGroupSummary_GetData()
    {
        // Cast throws InvalidCastException if any group in IntervalVariableGroups is not a
        // SubjectVariableGroupSummary.
        return (Entity.IntervalVariableGroups).Cast<SubjectVariableGroupSummary>().ToList();
    }

    protected UrlCreator VariableGroupSummary_CreateUrl(int variableGroupId)
    {
        // Edit links carry this encounter's interval id, encounter id and whether the encounter is
        // within its due range.
        return PageLinks.SubjectHome.VariableGroupUpdate.VariableGroupUpdateUrlCreator(SubjectId, ProjectId.Value, Entity.IntervalId, Entity.EncounterId, variableGroupId, Entity.IsInDueRange);
    }
}
