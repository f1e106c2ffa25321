/*
 * Turns each encounter row's data completion status into a display label and a CSS row class for
 * the encounter list view. It also exposes flags that decide which encounter data the list shows,
 * based on the user's roles for the current project and site. The intervals offered for a new
 * encounter come from the data cache, unless the cached enrollment status is Closed. The subject's
 * double-data-entry flag is kept in view state, so it must be assigned before any read of
 * ShowSecondaryEncounterData.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Search;
using CymeVik.Core.Filter;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

public partial class Encounters_Controls_List: ListUserControl<EncounterDataSet.EncounterRow> {
    /// <exception cref="System.Exception"><c>System.Exception</c>.</exception>
    protected string GetCompletionStatusLabel(DataCompletionStatus status) {
        // Completed and Extra read as "Yes", NeedsDataEntry as "Unknown", and NotNeeded and
        // Unknown as "No"; any other enum value throws.
        switch (status) {
            case DataCompletionStatus.Completed:
            case DataCompletionStatus.Extra:
                return ApplicationContext.ResourceProvider.GetText(ResourceType.General, "Yes");
            case DataCompletionStatus.NeedsDataEntry:
                return ApplicationContext.ResourceProvider.GetText(ResourceType.General, "Unknown");
            case DataCompletionStatus.NotNeeded:
            case DataCompletionStatus.Unknown:
                return ApplicationContext.ResourceProvider.GetText(ResourceType.General, "No");
            default:
                throw new System.Exception("Data Completion Status is not set");
        }
    }

    /// <exception cref="System.Exception"><c>System.Exception</c>.</exception>
    protected string GetRowCssClass(DataCompletionStatus status) {
        // This mirrors the label mapping: a "Yes" row gets no class, an "Unknown" row gets
        // urgentRow, and a "No" row gets highlightRow.
        switch (status) {            
            case DataCompletionStatus.Completed:
            case DataCompletionStatus.Extra:
                return "";
            case DataCompletionStatus.NeedsDataEntry:
                return "urgentRow";
            case DataCompletionStatus.NotNeeded:
            case DataCompletionStatus.Unknown:
                return "highlightRow";
            default:
                throw new System.Exception("Data Completion Status is not set");
        }
    }

    public List<IntervalValue> Intervals {
        get {
            // The unboxing cast fails unless the cache parameter holds an EnrollmentStatus value.
            var enrollmentStatus = (EnrollmentStatus) DataCache.Parameters["enrollmentStatus"];
            if (enrollmentStatus == EnrollmentStatus.Closed) {
                // With closed enrollment, a fresh empty list is returned, so no interval can be
                // chosen for a new encounter.
                return new List<IntervalValue>();
            } else {
                return DataCache.GetCachedObject(IntervalDataLoaders.ListForNewEncounter);
            }
        }
    }

    #region Member Variables and Property Accessors

    protected bool ShowPrimaryEncounterData {
        get {
            var project = Project;
            var authorization = SessionManager.AuthorizationContext;

            // Either the full or the reader subject-management role for this project and site is
            // enough to show primary data.
            return authorization.HasRole(UserRoleEnum.SUBJECT_MANAGEMENT, project.ProjectId, SiteId) ||
                   authorization.HasRole(UserRoleEnum.SUBJECT_MANAGEMENT_READER, project.ProjectId, SiteId);
        }
    }

    protected bool ShowSecondaryEncounterData {
        get {
            var project = Project;
            // All three conditions must hold: the subject flag, the project setting, and the
            // secondary subject-management role.
            return SubjectAllowedDoubleDataEntry && project.AllowDoubleDataEntry &&
                   SessionManager.AuthorizationContext.HasRole(UserRoleEnum.SUBJECT_MANAGEMENT_SECONDARY, project.ProjectId, SiteId);
        }
    }
    
    protected bool HasSubjectManagementRole {
        get { return SessionManager.AuthorizationContext.HasRole(UserRoleEnum.SUBJECT_MANAGEMENT, Project.ProjectId, SiteId); }
    }

    public int SubjectId { get; set; }

    public bool SubjectAllowedDoubleDataEntry {
        // Unboxing throws if this key was never stored in view state, so the setter must run
        // first.
        get { return (bool) ViewState["SubjectAllowedDoubleDataEntry"]; }
        set { ViewState["SubjectAllowedDoubleDataEntry"] = value; }
    }

    #endregion

    public override ListViewDecorator GetListView() {
        return ListView;
    }
}
