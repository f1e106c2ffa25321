/*
 * Runs a subject data import in two steps. First the options control raises GenerateActionPlan
 * with an import manager. The manager validates into an action plan, and both are stored in
 * DataCache so they survive postbacks. The plan is shown, and the import button appears only when
 * the plan has no errors. Clicking it runs the cached manager against the cached plan, which
 * requires an earlier GenerateActionPlan in the same session. On success the uploaded file is
 * deleted and SubjectsImported is raised.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Validation;
using CymeVik.Business.Imports.SubjectData;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

public partial class Projects_Controls_ImportData : EntityUserControl<ProjectValue>
{
	public const string ActionPlanDataKey = "ActionPlan";

	public event EventHandler<EventArgs> SubjectsImported;

    protected ImportActionPlan ImportActionPlan
    {
        get { return DataCache.GetCachedObject<ImportActionPlan>(ActionPlanDataKey); }
    }

    protected void Options_GenerateActionPlan(object sender, ActionPlanEventArgs e)
    {
        var manager = e.SubjectDataImportManager;
        var plan = manager.Validate();

        DataCache.ReplaceCachedObject("SubjectDataImportManager", manager);
        DataCache.ReplaceCachedObject(ActionPlanDataKey, plan);

        ShowActionPlan();
    }

    private void ShowActionPlan()
    {
        ImportSuccessful.Visible = false;

        var plan = ImportActionPlan;
        ActionPlan.ReDataBind();
        // A missing plan hides both panels; a plan with errors shows only the plan.
        ActionPlan.Visible = plan != null;
        ImportDataTable.Visible = plan != null && plan.Errors.Count == 0;
    }

    protected ImportActionPlan ActionPlan_GetData()
    {
        return ImportActionPlan;
    }

    protected void ImportButton_Click(object sender, EventArgs e)
    {
        var manager = DataCache.GetCachedObject<SubjectDataImportManager>("SubjectDataImportManager");
        manager.Import(ImportActionPlan);

        // Errors are read from the plan after Import, so errors the import itself records also
        // stop the success path.
        if (ImportActionPlan.Errors.Count > 0)
        {
            foreach (ValidationMessage error in ImportActionPlan.Errors)
            {
                Page.Validators.Add(new FailedValidation(error));
            }
        }
        else
        {
            ActionPlan.Visible = false;
            ImportDataTable.Visible = false;
            ImportSuccessful.Visible = true;

            Options.DeleteFile();

            if (SubjectsImported != null)
            {
                SubjectsImported(this, e);
            }
        }
    }

    protected void Options_DeleteActionPlan(object sender, EventArgs e)
    {
		// Only the plan is removed; the cached manager stays until the next GenerateActionPlan
		// replaces it.
		DataCache.Remove(ActionPlanDataKey);
        ShowActionPlan();
    }
}
