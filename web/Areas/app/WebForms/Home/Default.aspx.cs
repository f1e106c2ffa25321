/*
 * Serves the home page: a customer drop-down, a project dashboard, a subject search panel, and
 * four quick lookups that find a subject by username, reference id, project-specific id or
 * randomization id. Each lookup ends in one of three ways: it redirects to the subject overview,
 * it redirects to an ad hoc subject search for wildcard or ambiguous input, or it adds a
 * FailedValidation and stays on the page. Changing the customer writes it to the session and the
 * user services, clears the user preference and reloads the page. Project changes arrive through
 * OnProjectChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Managers;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Data.Core;
using CymeVik.Web.App.Projects.Controls;
using CymeVik.Web.App.Subjects.Controls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Navigation.Mvc;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;

public partial class Home_Default : BasePage, IProjectSelector
{
	#region Controls

	protected ToolbarProjectDrop ProjectDrop;
	protected System.Web.UI.WebControls.DropDownList CustomerDrop;
	protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton ProjectDashboardButton;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton SubjectSearchButton;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox ReferenceIdText;
	protected CymeVik.Web.UI.Controls.Buttons.Button ReferenceIdSearchButton;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox ProjectSpecificIdText;
	protected CymeVik.Web.UI.Controls.Buttons.Button ProjectSpecificIdSearchButton;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox UsernameText;
	protected CymeVik.Web.UI.Controls.Buttons.Button UsernameSearchButton;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox RandomizationIdText;
	protected CymeVik.Web.UI.Controls.Buttons.Button RandomizationIdButton;
	protected Subjects_Controls_Mru SubjectMru;
	protected ActivatableControlPanel ActivatableControlPanel;
	protected Dashboard ProjectDashboard;
	protected MvcSearch SubjectSearch;
	#endregion

	/// <summary>
	/// Project ids that the current principal's security context grants for the session's customer,
	/// so they follow any customer switch made in CustomerDrop.
	/// </summary>
	protected IEnumerable<int> Projects
	{
		get
		{
			var principal = CymeVikPrincipal.Current;
			return principal.SecurityContext.GetProjectIds(principal.Session.CustomerId);
		}
	}

	#region IProjectSelector Members

	public void OnProjectChanged()
	{
		// With the dashboard shown, a full redirect to the home page rebuilds everything;
		// otherwise only the active panel is refreshed in place.
		if (ProjectDashboard.Visible)
		{
			PageLinks.Home.Index.UrlCreator().Redirect();
		}
		else
		{
			// Cleared first so the rebind below reads data for the new project instead of cached
			// results.
			DataCache.Clear();

			var activeControl = ActivatableControlPanel.GetActiveControl();
			activeControl.ReDataBind();
			// The search panel's variable filter depends on a concrete project, so it is reloaded
			// only when one is selected.
			if (ProjectId.HasValue && activeControl == SubjectSearch)
			{
				SubjectSearch.ReloadVariableFilter();
			}
		}
	}

	public ToolbarProjectDrop ProjectDropControl
	{
		get { return ProjectDrop; }
	}
	#endregion

	protected void CustomerDrop_OnSelectedIndexChanged(object sender, EventArgs e)
	{
		#region Time to change the Customer and Session Customer
		var customerId = DataTypeConvert.ToInt( CustomerDrop.SelectedValue );
		var session = CymeVik.Web.UI.Security.CymeVikPrincipal.Current.Session;
		session.CustomerId = customerId;
		ServiceLocator<IUserServices>.Instance.SetSelectedCustomer( session.UserId, session.SessionId, customerId, null );
		#endregion

		// Cleared so no preference of the previous customer is carried into the redirected page.
		this.SessionManager.UserPreference = null;

		PageLinks.Home.Index.UrlCreator().Redirect();
	}

	/// <summary>
	/// Handles the Load event of the Page control.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
	protected void Page_Load( object sender, EventArgs e )
	{
		if (!IsPostBack)
		{
			List<IEntity> customers = ServiceLocator<ICustomerServices>.Instance.GetCustomers( CymeVikPrincipal.Current.UserId )
				.OrderBy( c => c.Name, StringComparer.OrdinalIgnoreCase )
				.ToList();
			CustomerDrop.DataTextField = "Name";
			CustomerDrop.DataValueField = "EntityId";

			// Sometimes the customer has been deleted but the principal has the CustomerId, so we need to handle that in-case.
			var customerId = CymeVikPrincipal.Current.Session.CustomerId;
			if (!customers.Any( v => v.EntityId == customerId ))
			{
				var customer = ServiceLocator<ICustomerServices>.Instance.GetCustomer( customerId );
				// Added after sorting, so the deleted entry appears last in the list.
				customers.Add( new EntityImpl( customerId, customer.CustomerName + " (DELETED)" ) );
			}

			CustomerDrop.SelectedValue = customerId.ToString();
			CustomerDrop.DataSource = customers;
			// The drop-down is shown only when there is more than one customer to choose from; a
			// single customer, deleted or not, hides it.
			CustomerDrop.Visible = customers.Count > 1;
		}
	}

	/// <summary>
	/// Starts from the global context parameters and drops the project filter when the user prefers
	/// all projects. It then adds subjectId as null, since the home page is not scoped to a
	/// subject.
	/// </summary>
	protected override System.Collections.IDictionary GetDataCacheParameters()
	{
		var parameters = ContextManager.Current.GetGlobalParameters();
		if (SessionManager.UserPreference.AllProjects)
		{
			parameters["projectId"] = null;
		}
		// Add, unlike the indexer above, requires that subjectId is not already a key in the
		// global parameters.
		parameters.Add( "subjectId", null );
		return parameters;
	}

	protected List<UserPreference.SubjectMruObject> SubjectMru_GetData()
	{
		return SessionManager.UserPreference.SubjectMru;
	}

	protected void UsernameSearchButton_Click( object sender, EventArgs e )
	{
		var username = UsernameText.Text.Trim();
		var user = ServiceLocator<IUserServices>.Instance.Get( username, false, true, false );
		// A match must exist, be linked to a subject and have the current customer as its primary
		// customer; a user from another customer is reported as invalid, like an unknown one.
		if (user == null || !user.SubjectId.HasValue || user.PrimaryCustomerId != CustomerId)
		{
			Validators.Add( new FailedValidation( "InvalidUserName", username ) );
			return;
		}

		string url = MvcPageLinks.SubjectOverview.GetUrl( CustomerId, ProjectId, user.SubjectId.Value );
		Response.Redirect( url, true );
	}

	protected void ReferenceIdSearchButton_Click( object sender, EventArgs e )
	{
		var referenceId = ReferenceIdText.Text.Trim();
		// A wildcard goes to the ad hoc search. Response.Redirect without an endResponse argument
		// ends the response, so the exact lookup below is not reached.
		if (referenceId.Contains( "*" ))
		{
			Response.Redirect( MvcPageLinks.SubjectSearch.GetAdHocUrl( ProjectId, SubjectQuickSearchType.ReferenceId, referenceId ) );
		}

		var subjectId = SubjectManager.GetSubjectIdFromReferenceId( CustomerId, referenceId );
		if (!subjectId.HasValue)
		{
			Validators.Add( new FailedValidation( "InvalidReferenceId", referenceId ) );
			return;
		}

		string url = MvcPageLinks.SubjectOverview.GetUrl( CustomerId, ProjectId, subjectId.Value );
		Response.Redirect( url, true );
	}

	protected void ProjectSpecificIdSearchButton_Click( object sender, EventArgs e )
	{
		var projectSpecificId = ProjectSpecificIdText.Text.Trim();
		if (projectSpecificId.Contains( "*" ))
		{
			Response.Redirect( MvcPageLinks.SubjectSearch.GetAdHocUrl( ProjectId, SubjectQuickSearchType.ProjectSpecificId, projectSpecificId ) );
		}

		IList<ProjectIdSubjectId> subjects = ServiceLocator<ISubjectServices>.Instance.GetProjectIdSubjectIdListFromProjectSpecificId( UserId, ProjectId, projectSpecificId );
		if (subjects.Count == 0)
		{
			Validators.Add( new FailedValidation( "InvalidProjectSpecificId", projectSpecificId ) );
			return;
		}
		// Several subjects sharing the id are sent to the ad hoc search. The redirect ends the
		// response, so only a single match reaches the overview redirect.
		if (subjects.Count > 1)
		{
			Response.Redirect( MvcPageLinks.SubjectSearch.GetAdHocUrl( ProjectId, SubjectQuickSearchType.ProjectSpecificId, projectSpecificId ) );
		}

		string url = MvcPageLinks.SubjectOverview.GetUrl( CustomerId, ProjectId, subjects[0].SubjectId );
		Response.Redirect( url, true );
	}

	protected void RandomizationIdButton_Click( object sender, EventArgs e )
	{
		var randomizationId = RandomizationIdText.Text.Trim();
		// Needs a selected project, because ProjectId.Value throws when ProjectId is null. Unlike
		// the other lookups, no wildcard search is offered.
		var subjectId = ServiceLocator<ISubjectServices>.Instance.GetSubjectIdFromRandomizationId( ProjectId.Value, randomizationId );
		if (!subjectId.HasValue)
		{
			Validators.Add( new FailedValidation( "InvalidRandomizationId", randomizationId ) );
			return;
		}

		string url = MvcPageLinks.SubjectOverview.GetUrl( CustomerId, ProjectId, subjectId.Value );
		Response.Redirect( url, true );
	}
}
