/*
 * Lists a subject's encounters and supplies what the list markup needs: the intervals open for a
 * new encounter, flags derived from the user's roles at the current project and site, and a text
 * label and CSS class for each completion status. Intervals are loaded through DataCache unless
 * the cached enrollment status is NotApplicable. The two status switches map the same five values
 * and throw on anything else.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Properties;
using CymeVik.Web.UI.Utils;

public class Encounters_Controls_List : ListUserControl<EncounterDataSet.EncounterRow>
{
    protected IntervalValueListView IntervalsListView;
    protected EncounterListView ListView;

    public List<IntervalValue> Intervals
    {
        get
        {
            // Unboxing throws if "enrollmentStatus" is missing from the cache parameters.
            var enrollmentStatus = (EnrollmentStatus)DataCache.Parameters["enrollmentStatus"];
            if (enrollmentStatus == EnrollmentStatus.NotApplicable)
            {
                // A NotApplicable subject gets an empty list and the interval loader is never
                // called.
                return new List<IntervalValue>();
            }

            return DataCache.GetCachedObject<int, int, EnrollmentStatus, List<IntervalValue>>(IntervalDataLoaders.ListForNewEncounter);
        }
    }

    public bool SubjectAllowedDoubleDataEntry
    {
        // Unboxing a missing ViewState entry throws, so the setter must run before the first read.
        get { return (bool)ViewState["SubjectAllowedDoubleDataEntry"]; }
        set { ViewState["SubjectAllowedDoubleDataEntry"] = value; }
    }

    protected bool ShowPrimaryEncounterData
    {
        get
        {
            var project = Project;
            var context = SessionManager.AuthorizationContext;

            // Either the full SubjectManagement role or the reader role at this project and site
            // is enough to show primary data.
            return context.HasRole(SystemRole.SubjectManagement, project.ProjectId, SiteId)
                || context.HasRole(SystemRole.SubjectManagementReader, project.ProjectId, SiteId);
        }
    }

    protected bool ShowSecondaryEncounterData
    {
        get
        {
            var project = Project;
            // All three must hold: the subject allows double entry, the project allows it, and the
            // user has the secondary role at this site.
            return SubjectAllowedDoubleDataEntry && project.AllowDoubleDataEntry
                && SessionManager.AuthorizationContext.HasRole(SystemRole.SubjectManagementSecondary, project.ProjectId, SiteId);
        }
    }

    protected bool HasSubjectManagementRole
    {
        get
        {
            return SessionManager.AuthorizationContext.HasRole(SystemRole.SubjectManagement, Project.ProjectId, SiteId);
        }
    }

    public int SubjectId { get; set; }

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected string GetCompletionStatusLabel(DataCompletionStatus status)
    {
        // Two completed statuses share "Yes" and two unfinished ones share "No"; any other value,
        // including a new enum member, throws.
        switch (status)
        {
            case DataCompletionStatus.Completed:
            case DataCompletionStatus.CompletedWithCriticalInvalidValues:
                return ApplicationContext.ResourceProvider.GetText(ResourceType.UI, "Yes");

            case DataCompletionStatus.Unknown:
                return ApplicationContext.ResourceProvider.GetText(ResourceType.UI, "Unknown");

            case DataCompletionStatus.InProgress:
            case DataCompletionStatus.IncompleteWithCriticalInvalidValues:
                return ApplicationContext.ResourceProvider.GetText(ResourceType.UI, "No");

            default:
                throw new Exception("Data Completion Status is not set");
        }        
    }

    /// <summary>
    /// Mirrors GetCompletionStatusLabel: Unknown rows get "urgentRow", unfinished rows
    /// "highlightRow", completed rows no class. Both switches must be kept in step.
    /// </summary>
    protected string GetRowCssClass(DataCompletionStatus status)
    {
        switch (status)
        {
            case DataCompletionStatus.Completed:
            case DataCompletionStatus.CompletedWithCriticalInvalidValues:
                return "";

            case DataCompletionStatus.Unknown:
                return "urgentRow";

            case DataCompletionStatus.InProgress:
            case DataCompletionStatus.IncompleteWithCriticalInvalidValues:
                return "highlightRow";

            default:
                throw new Exception("Data Completion Status is not set");
        }

    }

}
