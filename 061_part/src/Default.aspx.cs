using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.UI;

using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Exceptions.Core;
using CymeVik.Common.Core.Helpers;

using CymeVik.Business.Generic.Filters;
using CymeVik.Business.Generic.Parameters.ExtraData;
using CymeVik.Business.Projects;
using CymeVik.Business.Managers;
using CymeVik.Business.Tasks;

using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.Validators;

using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Common.Core.Enums;

public partial class Home_Default : BasePage, IProjectSelector
{
	protected ToolbarProjectDrop ProjectDrop;
	protected ActivationButton TaskSearchButton;
	protected ActivationButton SubjectSearchButton;

	protected TextBox ReferenceIdText;
	protected Button ReferenceIdSearchButton;
	protected TextBox ProjectSpecificIdText;
	protected Button ProjectSpecificIdSearchButton;

	protected Subjects_Controls_Mru SubjectMru;
	protected NavigationPanel NavigationPanel;
	protected Tasks_Controls_Search TaskSearch;
	protected Subjects_Controls_Search SubjectSearch;
	protected ActivatableControlPanel ActivatableControlPanel;

	/// <summary>
	/// Called When Project Changed
	/// </summary>

	public void OnProjectChanged()
	{
        // Cached data is keyed on the project, so it is dropped before the active panel rebinds;
        // otherwise the panel could rebind against the previous project's data.
        base.DataCache.Clear();
		this.ActivatableControlPanel.GetActiveControl().ReDataBind();
	}

	public ToolbarProjectDrop ProjectDropControl
	{
		get { return this.ProjectDrop; }
	}

	/// <summary>
	/// Returns the data cache parameters belonging to this page
    /// Used for caching
	/// </summary>
	/// <returns>IDictionary</returns>
	protected override IDictionary GetDataCacheParameters()
	{
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();


        // When the user views all projects, the project key is nulled so that cached results are
        // shared across projects rather than tied to the current one.
        if (this.SessionManager.UserPreference.AllProjects)
            parameters["projectId"] = null;
		

		// The task filter is part of the cache key, so changing the filter yields a separately
		// cached result set.
		parameters.Add("taskFilter", this.SessionManager.UserPreference.TaskFilter);
        // These keys are fixed for the home page, so its cache entries stay apart from workspace-
        // or subject-scoped pages that use the same names.
        parameters.Add("taskType", TaskType.Default);
        parameters.Add("workspaceId", null);
        parameters.Add("subjectId", null);
    

		return parameters;
	}

    protected List<string> SubjectMru_GetData()
    {
        // Returns a copy of the session's recently used subjects, so the control does not hold on
        // to the preference collection itself.
        return this.SessionManager.UserPreference.SubjectMru.ToList();
    }

	protected void ReferenceIdSearchButton_Click(object sender, EventArgs e)
	{
        // The trimmed value is used both for the wildcard check and for the exact lookup.
        string referenceId = ReferenceIdText.Text.Trim();

        // if we’re using search-like symbols, go to search page
        if (referenceId.Contains("*"))
        {
            // A "*" anywhere in the input is taken as a wildcard pattern and sent to the subject
            // search page instead of an exact lookup.
            PageLinks.Subjects.Search.UrlCreator(SubjectSearchType.ReferenceId, referenceId).Redirect();
        }

        // does the reference id exist at all? straight id return would be null if it didn't exist
        int? subjectId = SubjectManager.GetSubjectIdFromReferenceId(this.CustomerId, referenceId);

        // if the reference id does not exist for this customer, validation error
        if (!subjectId.HasValue)
        {
            // An unknown reference ID for this customer is shown as a validation failure that
            // carries the entered value.
            Validators.Add(
                new FailedValidation(
                    "InvalidReferenceId",
                    referenceId));
        }
        else
        {
            // otherwise redirect us to the subject
            string redirectUrl = PageLinks.Subjects.Overview.UrlCreator(
                subjectId.Value).Create();

            // Passing true ends the current response, so nothing after this runs.
            this.Response.Redirect(redirectUrl, true);
        }
    }
    /// <summary>
    /// Does nothing unless a single project is selected, because project-specific IDs are only
    /// unique within one project.
    /// </summary>
    protected void ProjectSpecificIdSearchButton_Click(object sender, EventArgs e)
	{
        // no project specific search unless we’re actually a project specific user
        if (!this.ProjectId.HasValue)
            return;

        string projectSpecificId = ProjectSpecificIdText.Text.Trim();

        // if we’re using search-like symbols, go to search page
        if (projectSpecificId.Contains("*"))
        {
            PageLinks.Subjects.Search.UrlCreator(SubjectSearchType.ProjectSpecificId, projectSpecificId).Redirect();
        }

        // does the project specific id exist at all? straight id return would be NULL if it didn't exist
        int? subjectId = SubjectManager.GetSubjectIdFromProjectSpecificId(this.ProjectId.Value, projectSpecificId);

        // if the project specific id does not exist for this project, validation error
        if (!subjectId.HasValue)
        {
            // An unknown project-specific ID for the current project is shown as a validation
            // failure that carries the entered value.
            Validators.Add(
                new FailedValidation(
                    "InvalidProjectSpecificId",
                    projectSpecificId));
        }
        else
        {
            // otherwise redirect us to the subject
            string redirectUrl = PageLinks.Subjects.Overview.UrlCreator(
                subjectId.Value).Create();

            this.Response.Redirect(redirectUrl, true);
        }
	}

	protected void TaskSearch_FilterChanged(object sender, EventArgs e)
	{
		// The filter is saved to the session preference so that later cache keys and page visits
		// use it.
		SessionManager.UserPreference.TaskFilter = TaskSearch.TaskFilter;
	}
}
