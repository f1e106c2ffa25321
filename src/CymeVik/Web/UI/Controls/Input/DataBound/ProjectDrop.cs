/*
 * A self-posting drop-down of the projects a user may see, with an optional first item of empty
 * value for all projects. The list comes from Projects if it is set; otherwise it is built from
 * the project ids allowed by the permissions of Roles for the session's customer, sorted by name.
 * The initial selection follows this order: an explicit ProjectId, then the stored all-projects
 * preference, then the ProjectId request parameter, the stored project preference, and finally the
 * first item. The request parameter and the first-item fallback are written back to the session
 * preferences. On change, the selection can be saved to preferences and is passed to the page's
 * IProjectSelector, to ProjectChanged, or to both; at least one must exist.
 */
namespace CymeVik.Web.UI.Controls.Input.DataBound {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.UI.WebControls;
    using Common.Core;
    using Common.Core.Applications;
    using Common.Core.Enums;
    using Core;
    using CymeVik.Core.Value;
    using Security;

    public class ProjectDrop : DropDownList {
        private int? _projectId;
        private ICollection<ProjectValue> _projects;
        /// <summary>
        /// Separates an explicit null ProjectId, which selects the empty all-projects value, from
        /// one that was never set.
        /// </summary>
        private bool _wasProjectIdSet;

        protected SessionManager SessionManager {
            get {
                return ContextManager.Current.SessionManager;
            }
        }

        public bool AllowAll { get; set; }

        public int? ProjectId {
            get {
                return _projectId;
            }
            set {
                _projectId = value;
                _wasProjectIdSet = true;
            }
        }

        public ICollection<ProjectValue> Projects {
            get {
                return _projects;
            }
            set {
                _projects = value;
            }
        }

        public UserRole[] Roles { get; set; }

        public bool StoreResultInPreferences { get; set; }

        protected override void CreateChildControls() {
            base.CreateChildControls();
            // DataBind calls EnsureChildControls before its postback check, so the handler is
            // attached on postbacks as well.
            SelectedIndexChanged += ToolbarProjectsDrop_SelectedIndexChanged;
            AutoPostBack = true;
            ChildControlsCreated = true;
        }

        public override void DataBind() {
            base.DataBind();
            EnsureChildControls();

            // On postback the existing items are kept; call ForceDataBind to rebuild them anyway.
            if (Page.IsPostBack)
                return;

            ForceDataBind();
        }

        public void ForceDataBind() {
            Items.Clear();
            var projectValues = GetProjectValues();
            // An empty or null list leaves the drop-down empty, with no all-projects item, and
            // leaves ProjectId unchanged.
            if (projectValues == null || projectValues.Count == 0)
                return;

            foreach (ProjectValue projectValue in projectValues) {
                Items.Add(new ListItem(projectValue.ProjectName, projectValue.ProjectId.ToString()));
            }

            if (Items.Count > 0 && AllowAll) {
                string resource = ResourceContext.ResourceProvider.GetText(ResourceType.ToolbarButton, "ProjectDrop.AllProjects");
                // The empty value stands for all projects; the later branches treat a value that
                // converts to no id as that choice.
                Items.Insert(0, new ListItem(resource, ""));
            }

            int? paramsProjectId = ContextManager.Current.RequestParameters.Get<int?>("ProjectId");
            if (_wasProjectIdSet) {
                // An explicit ProjectId takes priority over the request parameter and the stored
                // preferences, and nothing is written to preferences.
                SelectedValue = !ProjectId.HasValue ? "" : ProjectId.ToString();
            } else if (AllowAll && (!paramsProjectId.HasValue) && SessionManager.UserPreference.AllProjects) {
                SelectedValue = "";
            } else {
                int? newProjectId = GetCurrentProjectId(projectValues);
                if (newProjectId.HasValue) {
                    SelectedValue = newProjectId.ToString();
                }
            }
            // After binding, ProjectId reflects what ended up selected, including the default
            // first item when no branch chose one.
            _projectId = TypeConvert.ChangeType<int?>(SelectedValue);
        }

        private int? GetCurrentProjectId(IEnumerable<ProjectValue> projectValues) {
            if (Items.Count == 0)
                return null;

            int? projectIdParam = ContextManager.Current.RequestParameters.Get<int?>("ProjectId");
            if (projectIdParam.HasValue) {
                // A project id in the request is saved as the preference before any check that it
                // is in the list, and it turns all-projects off when that option exists.
                SessionManager.UserPreference.ProjectId = projectIdParam;
                if (AllowAll) {
                    SessionManager.UserPreference.AllProjects = false;
                }
            }

            int? projectId = projectIdParam;
            if (!projectId.HasValue) {
                projectId = SessionManager.UserPreference.ProjectId;
            }
            if (!projectId.HasValue) {
                // With AllowAll the first item is the empty all-projects entry, so the preference
                // becomes all projects; without it, the first project's id is saved.
                projectId = TypeConvert.ChangeType<int?>(Items[0].Value);
                if (!projectId.HasValue) {
                    SessionManager.UserPreference.AllProjects = true;
                } else {
                    SessionManager.UserPreference.ProjectId = projectId;
                    if (AllowAll) {
                        SessionManager.UserPreference.AllProjects = false;
                    }
                }
                return projectId;
            }

            int projectIdLocal = projectId.Value;
            ProjectValue projectValue = projectValues.FirstOrDefault(p => p.ProjectId == projectIdLocal);
            // An id not in the list returns null, so the caller leaves the default selection.
            if (projectValue == null) {
                projectId = null;
            }
            return projectId;
        }

        private ICollection<ProjectValue> GetProjectValues() {
            ICollection<ProjectValue> projects = _projects;
            // Projects given explicitly skip the role lookup and are used in their own order.
            if (projects != null)
                return projects;

            if (Roles == null) {
                // Without roles the list is empty, so the drop-down stays empty.
                return new List<ProjectValue>();
            }

            // Permissions from all roles are flattened into one array, keeping duplicates.
            UserPermission[] permissions = Roles.SelectMany(r => r.Permissions).ToArray();

            CymeVikPrincipal principal = CymeVikPrincipal.Current;
            var ids = principal.SecurityContext.GetProjectIds(principal.Session.CustomerId, permissions);
            projects = CymeVik.Core.Caches.ProjectValueCache.GetValueList(ids);
            // Sorted by name using current-culture, case-insensitive comparison; a null result
            // from the cache stays null and is treated as empty.
            projects = projects?.OrderBy(p => p.ProjectName, StringComparer.CurrentCultureIgnoreCase).ToList();
            return projects;
        }

        private void ToolbarProjectsDrop_SelectedIndexChanged(object sender, EventArgs e) {
            // Selecting the empty item sets AllProjects but leaves the stored ProjectId as it was.
            if (StoreResultInPreferences) {
                _projectId = TypeConvert.ChangeType<int?>(SelectedValue);
                if (!_projectId.HasValue) {
                    SessionManager.UserPreference.AllProjects = true;
                } else {
                    SessionManager.UserPreference.ProjectId = _projectId;
                    if (AllowAll) {
                        SessionManager.UserPreference.AllProjects = false;
                    }
                }
            }

            var selector = Page as IProjectSelector;
            if (selector != null) {
                // The page is notified before event subscribers, and both run when both exist.
                selector.OnProjectChanged();
            }

            if (ProjectChanged != null) {
                ProjectChanged(this, EventArgs.Empty);
            }

            if (selector == null && ProjectChanged == null) {
                // Preference changes above are already saved before this throws.
                throw new Exception("ProjectDrop does not have a change handler.  Please implement IProjectSelector, or provide an event handler for ProjectChanged.");
            }
        }

        public event EventHandler ProjectChanged;
    }
}
