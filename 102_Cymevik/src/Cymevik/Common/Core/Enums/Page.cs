namespace CymeVik.Common.Core.Enums;

/// <summary>
/// Enumeration to represent the different types of pages (that can be shown on a tabbed page).
/// </summary>
public enum Page
{
	/// <summary>
	/// Numbered by position from 0: UnKnown is 0 and SystemSetup is 27.
	/// </summary>
	UnKnown,
	CustomerUpdate,
	DataSetExport,
	DataSetOverview,
	DataSetUpdate,
	DataView,
	EncounterUpdate,
	FilterUpdate,
	FormUpdate,
	IntervalUpdate,
	MedicationOverview,
	MedicationUpdate,
	MedicationClassUpdate,
	MedicationGroupUpdate,
	OutputIntervalGroupUpdate,
	PortalUpdate,
	PortalPageUpdate,
	ProjectExport,
	ProjectMedicationUpdate,
	ProjectOverview,
	ProjectUpdate,
	ProjectUserUpdate,
	SiteUpdate,
	SubjectOverview,
	SubjectUpdate,
	SubjectReportTemplateUpdate,
	SystemAdministration,
	SystemSetup,
	/// <summary>
	/// Pinned at 30, so adding a member above shifts 1 to 27 but not this member or the ones after
	/// it.
	/// </summary>
	UserUpdate = 30,
	WorkspaceOverview,
	WorkspaceFileSetUpdate,
	WorkspaceDataSetUpdate,
	WorkspaceProjectUpdate,
	WorkspaceReportUpdate,
	/// <summary>
	/// Pinned at 37 (the implicit number would be 36); WorkspaceUserUpdate follows as 38.
	/// </summary>
	WorkspaceUpdate = 37,
	WorkspaceUserUpdate
}
