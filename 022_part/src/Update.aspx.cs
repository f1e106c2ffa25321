using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Variables;

public partial class Projects_Update : UpdateEntityBasePage<Project>
{
    public Projects_Update()
    {
        // ResetDirtyState is called after a successful PerformExecutePipeline action,
        // so we don't need this feature.
        ResetDirtyStateOnSave = false;
    }

    protected IVariablePanelItemProvider AttributesAdapter
    {
        get
        {

            // The adapter is built once per data cache and then reused, so attribute edits made on
            // earlier postbacks survive until OnSave reads them through GetDocumentInfoList.
            if (!DataCache.Contains("DataEntryDataSetAdapter"))
            {
                // Entity.ProjectId.Value throws if the project has no id, so this getter assumes
                // the entity already carries one.
                DataEntryDataSetAdapter dataEntryAdapter = new DataEntryDataSetAdapter(
                    UserId,
                    Entity.ProjectId.Value,
                    null,
                    Entity.ProjectCustomVariable,
                    null);

                DataCache.AddCachedObject("DataEntryDataSetAdapter", dataEntryAdapter);
            }

            return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");
        }
    }

    public override bool OnSave()
    {
        // Project data and custom attribute values are saved together in one call, before the
        // session copy is refreshed below.
        ProjectManager.UpdateData(UserId, Entity, AttributesAdapter.GetDocumentInfoList());

        // Need to reset the project in session since the project that was just
        // edited might be this user's project and the changes won't be picked up
        // unless this process is run.
        SessionManager.AuthorizationContext.ResetProjectsFromDatabase();

        return true;
    }

    public override bool OnValidate()
    {
        // At least one site must be assigned; the base validation runs only after this check
        // passes, so a project with no sites reports just NoSiteAssigned.
        if (Entity.GetAllSites().Where(s => s.IsAssigned).Count() == 0)
        {
            this.Validators.Add(new FailedValidation("NoSiteAssigned"));
            return false;
        }

        return base.OnValidate();
    }

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary dict = ContextManager.Current.GetGlobalParameters();
        // The project id is added to the global parameters, so cached entries are kept apart per
        // project; a new project has a null EntityId here.
        dict["projectId"] = EntityId;
        return dict;
    }

    protected override Project GetEntity()
    {
        Function<int, int, int, Project> entityFunction = ProjectDataLoaders.ProjectUpdate;

        // Creation happens only when there is no EntityId and nothing is cached yet; after the
        // first request the cached new project is reused, so edits made across postbacks are kept
        // instead of being rebuilt from the defaults.
        if (!EntityId.HasValue && !DataCache.Contains(entityFunction))
        {
            // If we can get here, we're creating the project for the first time.
            Project project = new Project(UserId, CustomerId);

            // These drop down lists need to be populated with at least one list before
            // being used.
            project.ProjectCustomVariable = ProjectManager.SelectListDataForNewProject(CustomerId);

            // Default these emails to what the user should probably use for text.
            project.SubjectWelcomeEmailTo = "(%FirstName% %LastName%) %EmailAddress%";
            project.SubjectWelcomeEmailFrom = "(Study Coordinator) studyCoordinator@mydomain.com";
            project.SubjectWelcomeEmailSubject = "Welcome to the %ProjectNameForSubjects% project.";
            project.SubjectWelcomeEmailBody = "Dear %FirstName%,\r\n\r\nThank you for participating in the %ProjectNameForSubjects% project.  This email contains\r\nyour account information along with a link to log in and change your password.  You will\r\nreceive an email telling you when you need to log in and fill out your information.\r\n\r\nUsername: %Username%\r\n\r\nThe url below will automatically log you in:\r\n\r\n%AutoLoginUrlChangePassword%\r\n\r\nThe link above is only good for 5 days.  You can request to have your password\r\nreset from the following URL:\r\n\r\n%Url%\r\n\r\nThanks,\r\nStudy Coordinator";
            project.SubjectNotificationEmailTo = "(%FirstName% %LastName%) %EmailAddress%";
            project.SubjectNotificationEmailFrom = "(Study Coordinator) studyCoordinator@mydomain.com";
            project.SubjectNotificationEmailSubject = "%IntervalName% is due on %ExpectedDueDate%";
            project.SubjectNotificationEmailBody = "Dear %FirstName%,\r\n\r\nThis is a reminder that your %IntervalName% encounter is due on %ExpectedDueDate%.  \r\nPlease log in to the following URL to enter this encounter.\r\n\r\n%Url%\r\n\r\nThanks,\r\nStudy Coordinator";

            string subjectVariableIds = VariableManager.GetUniversalSubjectVariableIds(CustomerId);
            AddUniveralSubjectVariablesToProject(project, subjectVariableIds);

            DataCache.AddCachedObject(entityFunction, project);
        }


        return DataCache.GetCachedObject(entityFunction, true);
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // The site selector is refreshed only on postbacks, after the base pre-render, so sites
        // added or removed during this request appear in the list.
        if (IsPostBack)
        {
            // Need to update the adapater panel because of how
            // annotations are configured
            SiteSelectorPanel.Update();
            SiteSelector.ReDataBind();
        }
    }

    protected void SaveAndReturnButton_Navigate(object sender, EventArgs e)
    {
        // This runs only for a project that already has an id, since ProjectId.Value throws when
        // it is empty.
        PageLinks.Projects.Overview.UrlCreator(Entity.ProjectId.Value).Redirect();
    }

    protected List<SiteDataSet.SiteTableRow> SiteSelector_GetData()
    {
        return Entity.GetAllSites().ToList();
    }

    protected void SiteSelector_SiteAdded(object sender, EntityEventArgs e)
    {
        Entity.AddSite(e.EntityId);
    }

    protected void SiteSelector_SiteRemoved(object sender, EntityEventArgs e)
    {
        Entity.RemoveSite(e.EntityId);
    }

    private static void AddUniveralSubjectVariablesToProject(Project project, string subjectVariableIds)
    {
        // Need the following subject variables to be checked.
        IList list = StringUtils.GetListFromDelimiter(subjectVariableIds, ",");

        foreach (string subjectVariableId in list)
        {
            // int.Parse throws on any entry that is not an integer, so the comma-separated list
            // must hold only numeric ids, for example "3,7,12" adds 3, 7 and 12.
            int id = int.Parse(subjectVariableId);
            project.AddSubjectVariable(id);
        }
    }

    private void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The empty string is the fallback when the user has no stored preference for the
            // activated panel.
            string activatedPanel = UserPreference.GetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, "");

            if (!Entity.AllowSubjectsToLogin)
            {
                // The email panels are not visible.

                // If the previously activated panel was the disabled email then
                // don't activate anything.
                if (activatedPanel == NotificationEmailTemplate.ID ||
                    activatedPanel == WelcomeEmailTemplate.ID)
                {
                    // Clearing the preference stops a hidden email panel from being activated when
                    // it cannot be shown.
                    UserPreference.SetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, "");
                }
            }
        }

        // hide stuff when not in production mode
        if (!Entity.IsInProduction)
        {
            // The class is added on every request, postback or not, while the project is not in
            // production, so the test-mode marking persists across postbacks.
            string script = "$('#MainContent').addClass('MainContentTestMode');";
            ClientScript.RegisterStartupScript(GetType(), "TestMode", script, true);
        }
    }
}
