/*
 * Creates or edits a project. GetEntity returns the project cached under
 * ProjectDataLoaders.ProjectUpdate. When there is no EntityId and nothing is cached yet, it first
 * builds a new Project with default email templates and the customer's universal subject
 * variables. OnValidate requires at least one assigned site. OnSave passes the project and the
 * cached attributes adapter's document info list to ProjectManager, reloads the session's
 * authorized projects and rebinds. Page_Load adjusts the saved panel preference on the first load
 * and marks non-production projects with a test-mode style.
 */
using System;
using System.Web.UI;
using System.Linq;

using CymeVik.Business.Managers.Attachments;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Variables;
using CymeVik.Business.Variables;
using CymeVik.Data.Xsd.SiteDataSet;


public class Projects_Update : UpdateEntityBasePage<Project>
{
	protected SaveAndReturnButton SaveAndReturnButton;
	protected CancelButton CancelButton;
	protected SaveAndContinueButton SaveAndContinueButton;
	protected NavigationPanel NavigationPanel;
	protected ActivationButton AttributesButton;
	protected ActivationButton CustomAttributesButton;
	protected ActivationButton IdentifyingSubjectsButton;
	protected ActivationButton FeaturesButton;
	protected ActivationButton CodeButton;
	protected ActivationButton WelcomeEmailButton;
	protected ActivationButton NotificationEmailButton;
	protected ActivatableControlPanel ActivatableControlPanel;
	protected Projects_Controls_Attributes Attributes;
	protected Projects_Controls_CustomAttributes CustomAttributes;
	protected CymeVik.Web.App.Projects.Controls.IdentifyingSubjects IdentifyingSubjects;
	protected Projects_Controls_Features Features;
	protected Projects_Controls_Code Code;
	protected Projects_Controls_NotificationEmail NotificationEmailTemplate;
	protected Projects_Controls_WelcomeEmail WelcomeEmailTemplate;

	protected IVariablePanelItemProvider AttributesAdapter
	{
		get
		{
			// The adapter is created once per cache under the literal key. Entity.ProjectId.Value
			// throws when the project has no id yet.
			if (!DataCache.Contains("DataEntryDataSetAdapter"))
			{
			    var data = new DataEntryDataSetAdapter(UserId, Entity.ProjectId.Value, null, Entity.ProjectCustomVariable);
				DataCache.AddCachedObject("DataEntryDataSetAdapter", data);
			}
			return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");
		}
	}

    public Projects_Update()
    {
        ResetDirtyStateOnSave = false;
    }
	public override bool OnSave()
	{
		// After the update, the session's authorization context reloads its projects from the
		// database, and then the controls are rebound.
		ProjectManager.UpdateData(UserId, Entity, AttributesAdapter.GetDocumentInfoList());
		
		SessionManager.AuthorizationContext.ResetProjectsFromDatabase();

		ReDataBind();

		return true;
	}

	public override bool OnValidate()
	{
        // A project with no assigned site fails with "NoSiteAssigned" and never reaches base
        // validation. For example, three sites that are all unassigned give a count of 0, so the
        // method returns false.
        if (Entity.GetAllSites().Where(s=>s.IsAssigned).Count() == 0)
        {
            Page.Validators.Add(new FailedValidation("NoSiteAssigned"));
            return false;
        }

        return base.OnValidate();
    }

	protected override System.Collections.IDictionary GetDataCacheParameters()
	{
		var dictionary = ContextManager.Current.GetGlobalParameters();
		// EntityId is null for a new project, so projectId is stored as null in that case.
		dictionary["projectId"] = EntityId;
		return dictionary;
	}

	protected override Project GetEntity()
	{
		var projectUpdateLoader = ProjectDataLoaders.ProjectUpdate;

		// A new project is built only when there is no EntityId and nothing is cached yet. In
		// every other case the object cached for projectUpdateLoader is returned.
		if (!EntityId.HasValue && !DataCache.Contains(projectUpdateLoader))
		{
            var project = new Project(UserId, CustomerId);
            project.ProjectCustomVariable = ProjectManager.SelectListDataForNewProject(CustomerId);
            // The default templates use %Name% tokens such as %FirstName% and %Url% in their
            // recipients, subjects and bodies.
            project.SubjectWelcomeEmailTo = "(%FirstName% %LastName%) %EmailAddress%";
            project.SubjectWelcomeEmailFrom = "(Study Coordinator) studyCoordinator@mydomain.com";
            project.SubjectWelcomeEmailSubject = "Welcome to the %ProjectNameForSubjects% project.";
            project.SubjectWelcomeEmailBody = @"Dear %FirstName%,

Thank you for participating in the %ProjectNameForSubjects% project.  This email contains
your account information along with a link to log in and change your password.  You will
receive an email telling you when you need to log in and fill out your information.

Username: %Username%

The url below will automatically log you in:

%AutoLoginUrlChangePassword%

The link above is only good for 5 days.  You can request to have your password
reset from the following URL:

%Url%

Thanks,
Study Coordinator";

            project.SubjectNotificationEmailTo = "(%FirstName% %LastName%) %EmailAddress%";
            project.SubjectNotificationEmailFrom = "(Study Coordinator) studyCoordinator@mydomain.com";
            project.SubjectNotificationEmailSubject = "%IntervalName% is due on %ExpectedDueDate%";
            project.SubjectNotificationEmailBody = @"Dear %FirstName%,

This is a reminder that your %IntervalName% encounter is due on %ExpectedDueDate%.  
Please log in to the following URL to enter this encounter.

%Url%

Thanks,
Study Coordinator";


            // Universal subject variable ids arrive as one comma-delimited string.
            var uniqueSubjectIds = VariableManager.GetUniversalSubjectVariableIds(CustomerId);
            AddUniveralSubjectVariablesToProject(project, uniqueSubjectIds);
			DataCache.AddCachedObject(projectUpdateLoader, project);
		}
		return DataCache.GetCachedObject(projectUpdateLoader);
	}

	protected void SaveAndReturnButton_Navigate(object sender, EventArgs e)
	{
		PageLinks.Projects.Overview.UrlCreator(Entity.ProjectId.Value).Redirect();
	}

    /// <summary>
    /// Adds each id in a comma-delimited string to the project. For example, "3,7" adds 3 and then
    /// 7. A non-numeric item makes int.Parse throw.
    /// </summary>
    private static void AddUniveralSubjectVariablesToProject(Project project, string subjectVariableIds)
    {
        var list = StringUtils.GetListFromDelimiter(subjectVariableIds, ",");

        foreach (string item in list)
        {
            var id = int.Parse(item);
            project.AddSubjectVariable(id);
        }
    }

    private void Page_Load(object sender, System.EventArgs e)
    {
        if (!IsPostBack)
        {
            // On the first load only, when subjects cannot log in and the saved panel preference
            // names either email template panel, the preference is reset to "".
            string activatedPanelPreferenceValue = UserPreference.GetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, "");
            if (!Entity.AllowSubjectsToLogin)
            {
                if (activatedPanelPreferenceValue == NotificationEmailTemplate.ID || activatedPanelPreferenceValue == WelcomeEmailTemplate.ID)
                {
                    UserPreference.SetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, "");
                }
            }
        }
        
        // Set the MainContent class if the project is a test project
        if (!Entity.IsInProduction)
        {
            // This runs on postbacks as well. The "TestMode" key identifies the startup script
            // registered for this page type.
            string script = "$('#MainContent').addClass('MainContentTestMode');";
            ClientScript.RegisterStartupScript(GetType(), "TestMode", script, true);
        }
    }
}
