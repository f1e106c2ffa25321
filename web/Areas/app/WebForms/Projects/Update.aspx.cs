using System;
using System.Linq;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;

public partial class Projects_Update : UpdateEntityBasePage<CymeVik.Business.ProjectsNS.Project>
{
	protected Projects_Controls_Attributes Attributes;
	protected Projects_Controls_NotificationEmail NotificationEmailTemplate;
	protected Projects_Controls_WelcomeEmail WelcomeEmailTemplate;
	protected ActivatableControlPanel ActivatableControlPanel;

	#region Methods

	/// <summary>
	/// Clears the cached project and makes it the user's current project only after the service
	/// update, so later reads see the saved values.
	/// </summary>
	public override bool OnSave()
	{
		//save entity
		ServiceLocator<IProjectServices>.Instance.Update(UserId, Entity);

		// With no ProjectId there is no cache entry or preference to update, so only the rebind
		// runs.
		if (Entity.ProjectId.HasValue)
		{
			//update cache with changes
			ServiceLocator<ICacheServices>.Instance.ClearProjectValue(Entity.ProjectId.Value);

			SetProjectInUserPreferences(Entity.ProjectId.Value);
		}

		ReDataBind();

		return true;
	}

	/// <summary>
	/// The site check runs before base validation, so a project with no assigned site fails without
	/// running the base checks.
	/// </summary>
	public override bool OnValidate()
	{
		//validate that at least one site was selected for the project
		if (!Entity.GetAllSites().Any(s => s.IsAssigned))
		{
			Page.Validators.Add(
				new FailedValidation("NoSiteAssigned"));

			// If validator failing, toggle back to attributes section
			ActivatableControlPanel.GetActiveControl().Deactivate();
			Attributes.Activate();

			return false;
		}

		return base.OnValidate();
	}

	#endregion Methods

	#region Static members

	/// <summary>
	/// Return the cache parameters that are unique to this page needed for caching
	/// </summary>
	protected override System.Collections.IDictionary GetDataCacheParameters()
	{
		var dictionary = ContextManager.Current.GetGlobalParameters();
		// The indexer overwrites any "projectId" already in the global parameters.
		dictionary["projectId"] = EntityId;

		return dictionary;
	}

	/// <summary>
	/// Returns the entity stored in the data cache for marshalling
	/// </summary>
	protected override CymeVik.Business.ProjectsNS.Project GetEntity()
	{
		var loader = ProjectDataLoaders.ProjectUpdate;

		// For a new project with nothing cached yet, a blank project is cached once, so later
		// requests in the same edit reuse it.
		if (EntityId == null && !DataCache.Contains(loader))
		{
			var formSettings = new CymeVik.Business.ProjectsNS.Project(UserId, CustomerId);

			DataCache.AddCachedObject(loader, formSettings);
		}

		return DataCache.GetCachedObject(loader, true);
	}

	#endregion Static members

	#region Event handlers

	/// <summary>
	/// Click event listener used to navigate the page when save and return button clicked
	/// </summary>
	protected void SaveAndReturnButton_Navigate(object sender, EventArgs e)
	{
		// Without a ProjectId this links to project 0.
		PageLinks.Projects.Overview.UrlCreator(Entity.ProjectId.GetValueOrDefault()).Redirect();
	}

	/// <summary>
	/// Event handler raised when the page loads
	/// </summary>
	private void Page_Load(object sender, EventArgs e)
	{
		CymeVik.Business.ProjectsNS.Project project = Entity;

		if (!IsPostBack)
		{
			//load in last active control
			string lastActiveControlId = UserPreference.GetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, "");

			//do not allow to change email templates if project not student accessible
			if (!project.SubjectAccessible && (lastActiveControlId == NotificationEmailTemplate.ID || lastActiveControlId == WelcomeEmailTemplate.ID))
			{
				//return to default page view for this project
				UserPreference.SetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, "");
			}
		}

		//set the test mode in case they change it
		if (project.Status == ProjectStatus.Test)
		{
			// Registered on postbacks as well as the first load, using the status as loaded.
			ClientScript.RegisterStartupScript(GetType(), "TestMode", "$('#MainContent').addClass('MainContentTestMode');", true);
		}
	}

	private void SetProjectInUserPreferences(int projectId)
	{
		var preferences = SessionManager.UserPreference;

		// AllProjects is reset only when the current project changes. Saving the current project
		// leaves it as it was.
		if (preferences.ProjectId != projectId)
		{
			preferences.ProjectId = projectId;
			preferences.AllProjects = false;
		}
	}
	#endregion Event handlers
}
