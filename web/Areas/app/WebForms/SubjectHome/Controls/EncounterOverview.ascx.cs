/*
 * Builds a subject's overview of one interval encounter. It produces the introduction text from
 * the interval's instruction template, or from a fallback label when there is none. It exposes
 * cached interval and universal report lists, builds PDF links for those reports, and supplies
 * data and edit links for the nested variable-group summary control. Subject and report lists come
 * through DataCache loaders, and the subject id for links comes from the signed-in principal's
 * security context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business.Batch;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Reports;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Reports;
using CymeVik.Web.UI.Security;

public class SubjectHome_Controls_EncounterOverview : EntityUserControl<IntervalEncounter>
{
    protected SubjectHome_Controls_VariableGroupSummary VariableGroupSummary;
    protected HtmlGenericControl Hr1;

    protected IList<IDescriptiveEntity> EncounterReports
    {
        get
        {
            return DataCache.GetCachedObject<int,int,bool,IList<IDescriptiveEntity>>(SubjectReportDataLoaders.IntervalReports);
        }
    }

    protected string Introduction
    {
        get
        {
            var subject = Subject;
            bool showName = Project.IsSubjectNameShown;
            var entity = Entity;
            var template = entity.SubjectDataEntryInstructionTemplate;

            // The interval's own instruction template wins; a label resource is used only when the
            // template is null or empty.
            if (String.IsNullOrEmpty(template))
            {
                // A subject counts as named if either the first or the last name is non-empty.
                bool hasName = !String.IsNullOrEmpty(subject.FirstName) || !String.IsNullOrEmpty(subject.LastName);

                // The named template is used only when both conditions hold. For example, a
                // project that shows names for a subject with empty names gets the NoName
                // template.
                if (showName && hasName)
                {
                    template = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "SubjectHomeOverviewTemplate");
                }
                else
                {
                    template = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "SubjectHomeOverviewTemplateNoName");
                }
            }

            String username = CymeVik.Web.UI.Security.CymeVikPrincipal.Current.SecurityContext.Username;

            // showName is passed on as well, so field replacement can respect the project setting.
            return SubjectDataEntryTemplateUtils.ReplaceSubjectFields(showName, template, username, subject, entity.IntervalName);
        }
    }

    protected Subject Subject
    {
        get { return DataCache.GetCachedObject<int, IList<CymeVik.Common.Core.Security.UserRoleAssignment>, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData); }
    }

    protected int SubjectId
    {
        get
        {
            // .Value throws when the principal has no subject id, so this property only works for
            // subject logins.
            return CymeVik.Web.UI.Security.CymeVikPrincipal.Current.SecurityContext.SubjectId.Value;
        }
    }

    protected IList<IDescriptiveEntity> UniversalReports {
        get
        {
            return DataCache.GetCachedObject<int,bool,IList<IDescriptiveEntity>>(SubjectReportDataLoaders.UniversalReports);
        }
    }

    protected UrlCreator GetReportPdfUrlCreator(IDescriptiveEntity descriptiveEntity, int? encounterId)
    {
        var dictionary = new Dictionary<string, object>();
        // The loaded subject's id is used here, while the summary links use the principal's
        // SubjectId.
        dictionary.Add("SubjectId", Subject.SubjectId);
        dictionary.Add("ProjectId", ContextManager.Current.CurrentProjectId);

        // encounterId is null for universal reports, so no EncounterId entry is added.
        if (encounterId != null) {
            dictionary.Add("EncounterId", encounterId);
        }
        
        dictionary.Add("ReportType", ReportType.SubjectReport);
        dictionary.Add("Name", descriptiveEntity.Name);
        // Description is left out when it is null or empty.
        if (!String.IsNullOrEmpty(descriptiveEntity.Description))
        {
            dictionary.Add("Description", descriptiveEntity.Description);
        }

        return PageLinks.Reports.Binary.UrlCreator(descriptiveEntity.EntityId, ReportOutputType.PDF, true, dictionary);
    }


    protected List<SubjectVariableGroupSummary> VariableGroupSummary_GetData()
    {
        // Cast throws InvalidCastException if any interval variable group is not a
        // SubjectVariableGroupSummary.
        return Entity.IntervalVariableGroups.Cast<SubjectVariableGroupSummary>().ToList();
    }

    protected UrlCreator VariableGroupSummary_CreateUrl(int variableGroupId)
    {
        // Each link carries the interval and encounter of this overview, so edits stay within the
        // encounter being shown.
        return PageLinks.SubjectHome.VariableGroupUpdate.VariableGroupUpdateUrlCreator(SubjectId, (int)ProjectId, Entity.IntervalId, Entity.EncounterId, variableGroupId, false);
    }
}
