/*
 * Runs a two-step subject data import for a project. The Options control builds an import manager
 * and raises GenerateActionPlan. This control then validates the manager into an action plan and
 * stores both the manager and the plan in DataCache, so they survive until the Import button's
 * postback. Importing reads both back from the cache. When the import succeeds, the control hides
 * the plan, clears the uploaded file and raises SubjectsImported.
 */
using System;
using Newtonsoft.Json;
using CymeVik.Business.ImportExport.SubjectData.Import;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Errors;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

public partial class Projects_Controls_ImportData : EntityUserControl<ProjectValue>
{
    private const string ActionPlanDataKey = "ActionPlan";
    private const string ImportManagerCacheKey = "SubjectDataImportManager";

    public event EventHandler<EventArgs> SubjectsImported;

    /// <summary>
    /// Every read goes to DataCache, so the value is null once the plan has been removed or was
    /// never generated.
    /// </summary>
    protected ImportActionPlan ImportActionPlan
    {
        get { return DataCache.GetCachedObject<ImportActionPlan>(ActionPlanDataKey); }
    }

    protected void Options_GenerateActionPlan(object sender, ActionPlanEventArgs e)
    {
        var importManager = e.SubjectDataImportManager;
        var importActionPlan = importManager.Validate();
        DataCache.ReplaceCachedObject(ImportManagerCacheKey, importManager);
        DataCache.ReplaceCachedObject(ActionPlanDataKey, importActionPlan);
        ShowActionPlan();
    }

    private void ShowActionPlan()
    {
        ImportSuccessful.Visible = false;
        var importActionPlan = ImportActionPlan;
        ActionPlan.ReDataBind();
        ActionPlan.Visible = (importActionPlan != null);
        // The import button's table is shown only for a plan with no validation errors, so a
        // failing plan can be reviewed but not imported.
        ImportDataTable.Visible = (importActionPlan != null && importActionPlan.Errors.Count == 0);
    }

    protected ImportActionPlan ActionPlan_GetData()
    {
        return ImportActionPlan;
    }

    protected void ImportButton_Click(object sender, EventArgs e)
    {
        var importManager = DataCache.GetCachedObject<SubjectDataImportManager>(ImportManagerCacheKey);
        ServiceLocator<ISystemServices>.Instance.RecordUserActivity(base.UserId, base.CustomerId, base.Project.ProjectId, "Application subject data import");
        // Errors from the import are read from the same plan object afterwards, so the checks
        // below see any errors the import added.
        importManager.Import(ImportActionPlan);
        if (ImportActionPlan.Errors.Count > 0)
        {
            foreach (var validationMessage in ImportActionPlan.Errors)
            {
                Page.Validators.Add(new FailedValidation(validationMessage));
            }
        }
        else
        {
            ActionPlan.Visible = false;
            ImportDataTable.Visible = false;
            ImportSuccessful.Visible = true;
            // Clearing the upload on success stops the same file from being planned again by
            // accident.
            Options.DeleteFile();
            if (SubjectsImported != null)
            {
                SubjectsImported(this, e);
            }
        }
    }

    protected void Options_DeleteActionPlan(object sender, EventArgs e)
    {
        // Only the plan is removed. The cached manager stays until the next GenerateActionPlan
        // replaces it.
        DataCache.Remove(ActionPlanDataKey);
        ShowActionPlan();
    }
}
