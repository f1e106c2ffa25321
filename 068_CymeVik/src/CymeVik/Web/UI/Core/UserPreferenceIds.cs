/*
 * Holds the string keys used for user preference entries, grouped by dotted prefix. "Current."
 * keys hold general choices such as project, language, resolution, date format and page size.
 * Other prefixes hold the task filter, subject filter, variable finder and home page settings. The
 * string value, not the field name, is the key, so changing a value makes lookups use a different
 * entry.
 */
namespace CymeVik.Web.UI.Core
{
	public class UserPreferenceIds
	{
		public const string ProjectId = "Current.ProjectId";
		public const string AllProjects = "Current.AllProjects";
		public const string Language = "Current.Language";
		public const string PageResolution = "Current.PageResolution";
		public const string DateFormat = "Current.DateFormat";
		public const string NumberOfItemsPerPage = "Current.NumberOfItemsPerPage";
		/// <summary>
		/// This key has no "Current." prefix, unlike the others in this group.
		/// </summary>
		public const string ShowVariableActionsMenu = "ShowVariableActionsMenu";

		// Tasks Filter
		public const string TaskFilterAssignedTo = "TaskFilter.AssignedTo";
		public const string TaskFilterStatus = "TaskFilter.Status";
		public const string TaskFilterDateRangeType = "TaskFilter.DateRangeType";
		public const string TaskFilterFromDate = "TaskFilter.FromDate";
		public const string TaskFilterToDate = "TaskFilter.ToDate";

		// Subjects Filter
		public const string SubjectFilterReferenceId = "SubjectFilter.ReferenceId";
		public const string SubjectFilterProjectSpecificId = "SubjectFilter.ProjectSpecificId";
		public const string SubjectFilterFirstName = "SubjectFilter.FirstName";
		public const string SubjectFilterLastName = "SubjectFilter.LastName";
		public const string SubjectFilterFromEnrollmentDate = "SubjectFilter.FromEnrollmentDate";
		public const string SubjectFilterToEnrollmentDate = "SubjectFilter.ToEnrollmentDate";
		public const string SubjectFilterOnlyShowDueSubjects = "SubjectFilter.OnlyShowDueSubjects";

		// Variable Finder
		public const string VariableFinderSearchType = "VariableFinder.SearchType";

		/// <summary>
		/// Stored under the "Home." prefix.
		/// </summary>
		public const string SubjectMru = "Home.SubjectMru";

	    /// <summary>
	    /// Another key without any prefix.
	    /// </summary>
	    public const string ShowWelcomeScreen = "ShowWelcomeScreen";
	}
}
