/*
 * Numbers application pages, mostly update and overview screens, with UnKnown as zero.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum Page
    {
        UnKnown = 0,
        CustomerUpdate = 1,
        DataSetExport = 2,
        DataSetOverview = 3,
        DataSetUpdate = 4,
        DataView = 5,
        EncounterUpdate = 6,
        FilterUpdate = 7,
        FormUpdate = 8,
        IntervalUpdate = 9,
        MedicationOverview = 10,
        MedicationUpdate = 11,
        MedicationClassUpdate = 12,
        MedicationGroupUpdate = 13,
        OutputIntervalGroupUpdate = 14,
        PortalUpdate = 15,
        PortalPageUpdate = 16,
        ProjectExport = 17,
        ProjectMedicationUpdate = 18,
        ProjectOverview = 19,
        ProjectUpdate = 20,
        ProjectUserUpdate = 21,
        SiteUpdate = 22,
        SubjectOverview = 23,
        SubjectUpdate = 24,
        SubjectReportTemplateUpdate = 25,
        SystemAdministration = 26,
        SystemSetup = 27,
        /// <summary>
        /// The numbers 28, 29 and 36 are unused: UserUpdate jumps from 27 to 30 and WorkspaceUpdate
        /// from 35 to 37, and a new page reusing a taken number would make two pages equal.
        /// </summary>
        UserUpdate = 30,
        WorkspaceOverview = 31,
        WorkspaceFileSetUpdate = 32,
        WorkspaceDataSetUpdate = 33,
        WorkspaceProjectUpdate = 34,
        WorkspaceReportUpdate = 35,
        WorkspaceUpdate = 37,
        WorkspaceUserUpdate = 38
    }

}
