/*
 * Lists a subject's encounters with their completion status and double-data-entry columns, and
 * offers intervals for a new encounter. The visibility properties combine project settings with
 * the user's roles at the project and site. Primary data needs SubjectManagement or its reader
 * role. Secondary data also needs double data entry allowed for this subject or all subjects, plus
 * the secondary role. GetCompletionStatusLabel and GetRowCssClass map each completion status to a
 * label and a row style.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;

public class Encounters_Controls_List : ListUserControl<EncounterDataSet.EncounterRow>
{
    protected IntervalValueListView IntervalsListView;
    protected EncounterListView ListView;

    public List<IntervalValue> Intervals
    {
        get
        {
            // No interval in which the subject is deceased is offered for a new encounter: the
            // loader leaves out the intervals whose SubjectIntervalStatus is Deceased.
            return DataCache.GetCachedObject<int, int, int, EnrollmentStatus, List<IntervalValue>>(IntervalDataLoaders.ListForNewEncounter);
        }
    }

    public bool SubjectAllowedDoubleDataEntry
    {
        // Unboxing a null ViewState entry throws, so this must be set before the list renders.
        get { return (bool)ViewState["SubjectAllowedDoubleDataEntry"]; }
        set { ViewState["SubjectAllowedDoubleDataEntry"] = value; }
    }

    protected bool ShowPrimaryEncounterData
    {
        get
        {
            var project = Project;
            // Either the managing role or the reader role is enough.
            return AuthorizationUtils.HasAnyRole(project.ProjectId, SiteId, UserRole.SubjectManagement) ||
                   AuthorizationUtils.HasAnyRole(project.ProjectId, SiteId, UserRole.SubjectManagementReader);
        }
    }

    protected bool ShowSecondaryEncounterHeader
    {
        get
        {
            var project = Project;
            // All three must hold: for example, a project that allows double entry but sets
            // neither the subject flag nor DoubleDataEnterAllSubjects gives false whatever the
            // user's roles.
            return project.AllowDoubleDataEntry &&
                    (SubjectAllowedDoubleDataEntry || project.DoubleDataEnterAllSubjects) &&
                    AuthorizationUtils.HasAnyRole(project.ProjectId, SiteId, UserRole.SubjectManagementSecondary);
        }
    }

    protected bool ShowSecondaryEncounterData(bool hasDoubleDataEnteredVariableGroup)
    {
        var project = Project;
        // Same test as the header, plus the row's own group flag, so the header can show while a
        // given row's secondary data stays hidden.
        return hasDoubleDataEnteredVariableGroup && project.AllowDoubleDataEntry &&
                (SubjectAllowedDoubleDataEntry || project.DoubleDataEnterAllSubjects) &&
                AuthorizationUtils.HasAnyRole(project.ProjectId, SiteId, UserRole.SubjectManagementSecondary);
    }

    protected bool HasSubjectManagementRole
    {
        // Unlike ShowPrimaryEncounterData, the reader role does not count here.
        get { return AuthorizationUtils.HasAnyRole(Project.ProjectId, SiteId, UserRole.SubjectManagement); }
    }

    /// <summary>
    /// A plain property, not kept in ViewState, so it holds only for the current request unless set
    /// again.
    /// </summary>
    public int SubjectId { get; set; }

    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected string GetCompletionStatusLabel(DataCompletionStatus status)
    {
        // Complete and NoDataAndComplete show "Yes", Unknown shows "Unknown", and Incomplete
        // and NoDataAndIncomplete show "No". Any other value throws. GetRowCssClass must cover the same values.
        switch (status)
        {
            case DataCompletionStatus.Complete:
            case DataCompletionStatus.NoDataAndComplete:
                return ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Yes");
            case DataCompletionStatus.Unknown:
                return ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Unknown");
            case DataCompletionStatus.Incomplete:
            case DataCompletionStatus.NoDataAndIncomplete:
                return ResourceContext.ResourceProvider.GetText(ResourceType.Label, "No");

            default:
                throw new Exception("Data Completion Status is not set");
        }
    }

    protected string GetRowCssClass(DataCompletionStatus status)
    {
        // Complete rows get no extra class, Unknown rows get urgentRow and incomplete rows get
        // highlightRow.
        switch (status)
        {
            case DataCompletionStatus.Complete:
            case DataCompletionStatus.NoDataAndComplete:
                return "";
            case DataCompletionStatus.Unknown:
                return "urgentRow";
            case DataCompletionStatus.Incomplete:
            case DataCompletionStatus.NoDataAndIncomplete:
                return "highlightRow";

            default:
                throw new Exception("Data Completion Status is not set");
        }
    }
}
