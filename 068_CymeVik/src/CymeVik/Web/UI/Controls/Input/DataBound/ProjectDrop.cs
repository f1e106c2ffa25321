using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;
using CymeVik.Core.Caches;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Business.ProjectsNS;

namespace CymeVik.Web.UI.Controls.Input.DataBound
{
    /// <summary>
    /// Displays a list of projects based on the current user's authorizations.
    /// </summary>
    public class ProjectDrop : DropDownList
    {
        private static readonly IList<ProjectValue> EmptyProjectList = new List<ProjectValue>(0);

        /// <summary>
        /// Gets or sets a value indicating whether to allow "All Projects".
        /// If true then the results from ProjectDrop.ProjectId will be NULL.
        /// </summary>
        [Category("CymeVik"), Description("Allow all projects.  This causes ProjectId to be null indicating all projects."), DefaultValue(false)]
        public bool AllowAll { get; set; }

        /// <summary>
        /// Gets or sets the project identifier.
        /// </summary>
        /// <value>The project identifier.</value>
        [Category("CymeVik"), Description("Specifies the project id.  This will override the preferences.")]
        public int? ProjectId
        {
            get { return _projectId; }
            set { _projectId = value; _wasProjectIdSet = true; }
        }


        /// <summary>
        /// Identifies a list of <see cref="ProjectValue" />s.
        /// 
        /// This property is used as an alternative to the Roles property.
        /// </summary>
        [Category("CymeVik"), Description("Identifies a list of ProjectValues.  If blank, all are presumed.  This property is used as an alternative to the Roles property.")]
        public ICollection<ProjectValue2> Projects
        {
            get { return _projects; }
            set { _projects = value; }
        }


        /// <summary>
        /// Indicates the <see cref="UserRoleEnum">roles</see> this control will translate into projects and display them.
        /// </summary>
        [Category("CymeVik"), Description("Indicates the roles this control will translate into projects and display them."), PersistenceMode(PersistenceMode.InnerProperty), TypeConverter(typeof(EnumArrayConverter)), DefaultValue(typeof(UserRoleEnum[]), "")]
        public UserRoleEnum[] Roles { get; set; }

        /// <summary>
        /// When the selection changes, this determines whether the
        /// chosen project is persisted in the user's preferences as their selected project.
        /// 
        /// The changed project is saved in the session.
        /// </summary>
        [Category("CymeVik"), Description("Determines whether the chosen project is persisted as the user's preferred project when the results change."), DefaultValue(false)]
        public bool StoreResultInPreferences { get; set; }


        /// <summary>
        /// Called when the server is creating child controls.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // AutoPostBack makes each selection change post back at once, so the handler below
            // runs on that request.
            this.SelectedIndexChanged += new EventHandler(ToolbarProjectsDrop_SelectedIndexChanged);
            this.AutoPostBack = true;
            this.ChildControlsCreated = true;
        }

        /// <summary>
        /// Binds a data source to the server control and all its child controls.
        /// </summary>
        public override void DataBind()
        {
            base.DataBind();

            EnsureChildControls();

            // On postback the items come back from view state; rebuilding them here would discard
            // the user's new selection before SelectedIndexChanged runs.
            if (Page.IsPostBack)
            {
                return;
            }

            Items.Clear();

            ICollection<ProjectValue2> projects = GetProjectValues();
            // With no projects, no selection is made and _projectId keeps its previous value.
            if (projects.Count == 0) { return; }

            foreach (ProjectValue2 project in projects)
            {
                Items.Add(new ListItem(project.ProjectName, project.ProjectId.ToString()));
            }

            // The "all projects" entry has an empty value, which TypeConvert turns into a null
            // ProjectId.
            if (Items.Count > 0 && AllowAll)
            {
                var text = ApplicationContext.ResourceProvider.GetText(ResourceType.System, "ProjectDrop.AllProjects");
                Items.Insert(0, new ListItem(text, ""));
            }

            //if the projectId property has been set, then we need to pre-select that project
            if (_wasProjectIdSet)
            {
                // An explicit ProjectId wins over the stored preference; null selects the "all
                // projects" entry, which only exists when AllowAll is true.
                SelectedValue = ProjectId == null ? "" : ProjectId.ToString();
            }
            else if (AllowAll && SessionManager.UserPreference.AllProjects)
            {
                SelectedValue = "";
            }
            else
            {
                var selectedProjectId = GetCurrentProjectId(projects);
                if (selectedProjectId != null)
                {
                    SelectedValue = selectedProjectId.ToString();
                }
            }

            // Re-read from the list so _projectId matches what was actually selected, e.g. null
            // when the list is empty or "all projects" is chosen.
            _projectId = TypeConvert.ChangeType<int?>(this.SelectedValue);
        }

        /// <summary>
        /// Returns the current project identifier resolving the following values
        /// in order : Request.QueryString["ProjectId"], User's preference and
        /// the first entry in the projectValues.
        /// </summary>
        /// <returns></returns>        
        private int? GetCurrentProjectId(IEnumerable<ProjectValue2> projectValues)
        {
            if (Items.Count == 0) return null;

            // Order of resolution: request parameter, then the user's preference, then the first
            // list item.
            int? projectId = ContextManager.Current.RequestParameters.Get<int?>("ProjectId");

            //if it makes sense to add it to the user's preferences then do it
            if (projectId != null)
            {
                // A project named in the request becomes the stored preference even if the
                // authorization check below later rejects it.
                SessionManager.UserPreference.ProjectId = projectId;
                if (AllowAll)
                {
                    //since the user is trying to set a project, we should adjust this preference
                    SessionManager.UserPreference.AllProjects = false;
                }
            }

            //if it is not in the request parameters then see if the userpreference has it            
            if (projectId == null)
            {
                projectId = SessionManager.UserPreference.ProjectId;
            }

            //original results have no project id, but "all projects" is an option, so we can set it
            if (projectId == null)
            {
                // Items[0] is the "all projects" entry (value "") when AllowAll is set, so this
                // converts to null and the preference switches to all projects.
                projectId = TypeConvert.ChangeType<int?>(Items[0].Value);
                if (projectId == null)
                {
                    SessionManager.UserPreference.AllProjects = true;
                }
                else
                {
                    SessionManager.UserPreference.ProjectId = projectId.Value;
                    if (AllowAll)
                    {
                        //since the user is trying to set a project, we should adjust this preference
                        SessionManager.UserPreference.AllProjects = false;
                    }
                }
            }
            //if we have a project id, then we need to make sure the user is authorized
            //to select it
            else
            {
                int projectIdLocal = projectId.Value;
                // A requested or remembered project the user cannot see in the list yields null,
                // leaving the list's default selection in place.
                if (projectValues.Where(p => p.ProjectId == projectIdLocal).FirstOrDefault() == null)
                {
                    projectId = null;
                }
            }

            return projectId;
        }
        
        /// <summary>
        /// Returns the projects.  This uses projectValues, Roles and AuthorizationContext.GetProjectListByRole to
        /// determine which projects to include. If projectValues is not null, then that collection is used.
        /// If projectValues is null, then it checks Roles and includes all projects that fit any role.
        /// </summary>
        /// <returns>Returns the projects.</returns>        
        private ICollection<ProjectValue2> GetProjectValues()
        {
            // A non-null Projects collection replaces the role lookup entirely; Roles is then
            // ignored.
            ICollection<ProjectValue2> results = Projects;
            if(results == null)
            {
                var list = new List<ProjectValue>();
                // Roles must be set when Projects is null, otherwise this loop fails on a null
                // array.
                foreach (UserRoleEnum role in Roles)
                {
                    IList<ProjectValue> projectValues = 
                        SessionManager.AuthorizationContext.GetProjectListByRole(role);

                    // Union drops duplicates, so a project reachable through several roles is
                    // listed once.
                    list = list.Union(projectValues).ToList();
                }

                results = ProjectCache.GetValueList(list.ToList());
            }
            
            // Sorted by name, ignoring case under the current culture, so "alpha" and "Alpha" sit
            // together.
            results = results.OrderBy(p => p.ProjectName, StringComparer.CurrentCultureIgnoreCase).ToList();

            return results;
        }

        /// <summary>
        /// This function corresponds to the ProjectChanged event handler
        /// and occurs when the <see cref="ProjectDrop" /> selection has been changed.
        /// 
        /// NOTE: This event is set to occur only after a postback
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void ToolbarProjectsDrop_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (StoreResultInPreferences)
            {
                // Only here, after a user change, is the choice written back; DataBind never runs
                // on postback.
                _projectId = TypeConvert.ChangeType<int?>(SelectedValue);
                if (_projectId == null)
                {
                    SessionManager.UserPreference.AllProjects = true;
                }
                else
                {
                    SessionManager.UserPreference.ProjectId = _projectId;
                    if (AllowAll)
                    {
                        //since the user is trying to set a project, we should adjust this preference
                        SessionManager.UserPreference.AllProjects = false;
                    }
                }
            }

            IProjectSelector projectSelector = Page as IProjectSelector;
            if(projectSelector != null)
            {
                projectSelector.OnProjectChanged();
            }

            if(ProjectChanged != null)
            {
                ProjectChanged(this, EventArgs.Empty);
            }

            // Runs after both notifications, so when neither a page nor an event handler is
            // listening, an unhandled change surfaces as an error.
            if(projectSelector == null && ProjectChanged == null)
            {
                throw new Exception("ProjectDrop does not have a change handler.  Please implement IProjectSelector, or provide an event handler for ProjectChanged.");
            }
        }

        /// <summary>
        /// The project id of the project selected.
        /// 
        /// This value is overwritten by the DataBind method.
        /// </summary>
        private int? _projectId;

        /// <summary>
        /// A list of <see cref="ProjectValue" />s.
        /// </summary>
        private ICollection<ProjectValue2> _projects;

        /// <summary>
        /// Indicates whether ProjectId has been set
        /// </summary>
        private bool _wasProjectIdSet;

        /// <summary>
        /// This event is raised when the project drop has been changed AND after the postback has occurred.
        /// </summary>
        [Category("CymeVik"), Description("Event fires after a postback when the project selection has changed.")]
        public event EventHandler ProjectChanged;

        /// <summary>
        /// Gets the <see cref="SessionManager" />.
        /// </summary>
        protected SessionManager SessionManager
        {
            get { return ContextManager.Current.SessionManager; }
        }
    }
}
