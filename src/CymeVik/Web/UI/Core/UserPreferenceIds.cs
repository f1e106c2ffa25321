/*
 * Holds the names under which user preferences are stored and looked up. The text of each constant
 * is the stored key itself, so changing one makes reads and writes use the new text and no longer
 * find values saved under the old one.
 */
namespace CymeVik.Web.UI.Core
{
    /// <summary>
    /// The <see cref="UserPreferenceIds"/> provides direct access to <see cref="IUserPreference"/> values
    /// associated with a <see cref="Business.UserNS.User"/> within the system.
    /// </summary>
    public class UserPreferenceIds
    {
        /// <summary>
        /// Those used in UserPreference are passed as the name either to the per-name preference
        /// set or to the service with a null component.
        /// </summary>
        public const string AllProjects = "Current.AllProjects";
        public const string DateFormat = "Current.DateFormat";
        public const string EditorSize = "EditorSize";
        public const string Language = "Current.Language";
        public const string NumberOfItemsPerPage = "Current.NumberOfItemsPerPage";
        public const string ProjectId = "Current.ProjectId";
        public const string SelectedPanel = "Current.SelectedPanel";
        public const string ShowWelcomeScreen = "ShowWelcomeScreen";
        public const string ShowVariableActionsMenu = "ShowVariableActionsMenu";
        public const string ShowDataCompletionStatusMeaningDialog = "ShowDataCompletionStatusMeaningDialog";
        /// <summary>
        /// Each SubjectFilter name backs one field of UserPreference.SubjectFilter, which reads and
        /// writes them all together.
        /// </summary>
        public const string SubjectFilterFirstName = "SubjectFilter.FirstName";
        public const string SubjectFilterFromEnrollmentDate = "SubjectFilter.FromEnrollmentDate";
        public const string SubjectFilterFromScreeningDate = "SubjectFilter.FromScreeningDate";
        public const string SubjectFilterLastName = "SubjectFilter.LastName";
        public const string SubjectFilterPerformSearch = "SubjectFilter.PerformSearch";
        public const string SubjectFilterProjectSpecificId = "SubjectFilter.ProjectSpecificId";
        public const string SubjectFilterReferenceId = "SubjectFilter.ReferenceId";
        public const string SubjectFilterShowAdvanced = "SubjectFilter.ShowAdvanced";
        public const string SubjectFilterShowDetails = "SubjectFilter.ShowDetails";
        public const string SubjectFilterSiteId = "SubjectFilter.SiteId";
        public const string SubjectFilterSubjectSearchType = "SubjectFilter.SubjectSearchType";
        public const string SubjectFilterToEnrollmentDate = "SubjectFilter.ToEnrollmentDate";
        public const string SubjectFilterToScreeningDate = "SubjectFilter.ToScreeningDate";
        /// <summary>
        /// Unlike the others, this constant is a component and the next one is a name; the service
        /// needs the pair together to locate the recent-subjects JSON list.
        /// </summary>
        public const string SubjectMruComponent = "ui.subjects.recent";
        public const string SubjectMruName = "list";
        public const string TableSize = "TableSize";
        public const string VariableFinderSearchType = "VariableFinder.SearchType";
    }
}
