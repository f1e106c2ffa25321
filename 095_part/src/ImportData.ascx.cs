/*
 * Runs a two-step subject data import. When the options control raises its event with an import
 * manager, the manager validates and returns an action plan. The manager and the plan are both
 * cached in DataCache, so a later request can use them. The action plan control binds to the
 * cached plan, and the import table shows only when a plan exists with no errors. Import reuses
 * the cached manager and plan. Errors become page validators, while success hides the plan, asks
 * Options to delete its file and raises SubjectsImported.
 */
#region

using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business.Imports.SubjectData;
using CymeVik.Business.Workflow;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Containers;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Pages;
using CymeVik.Web.UI.Controls;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.Validators;
using EntityDescriptionPanel=CymeVik.Web.UI.Controls.EntityDescriptionPanel;

#endregion

public partial class Projects_Controls_ImportData : EntityUserControl<ProjectValue2>
{
    protected new DefaultProfile Profile
        {
            get { return (DefaultProfile) Context.Profile; }
        }

    protected new ASP.global_asax ApplicationInstance
        {
            get { return (ASP.global_asax) Context.ApplicationInstance; }
        }

    protected new EntityDescriptionPanel EntityDescriptionPanel;
    protected Projects_Controls_ImportDataOptions Options;
    protected Projects_Controls_ImportDataActionPlan ActionPlan;
    protected CymeVik.Web.UI.Controls.Buttons.Button ImportButton;

    protected HtmlTable ImportDataTable;
    protected HtmlGenericControl ImportSuccessful;
    public const string ActionPlanDataKey = "ActionPlan";

    public event EventHandler<EventArgs> SubjectsImported;

    protected ImportActionPlan ImportActionPlan
        {
            get { return DataCache.GetCachedObject<ImportActionPlan>(ActionPlanDataKey); }
        }

    protected void Options_GenerateActionPlan(object sender, ActionPlanEventArgs e)
        {
            SubjectDataImportManager manager = e.SubjectDataImportManager;
            ImportActionPlan actionPlan = manager.Validate();
            // Both objects are cached because ImportButton_Click runs on a later postback and
            // reads them back by these keys, so this handler has to run before any import.
            DataCache.ReplaceCachedObject("SubjectDataImportManager", manager);
            DataCache.ReplaceCachedObject(ActionPlanDataKey, actionPlan);
            ShowActionPlan();
        }

    private void ShowActionPlan()
        {
            ImportSuccessful.Visible = false;
            ImportActionPlan actionPlan = ImportActionPlan;
            ActionPlan.ReDataBind();
            ActionPlan.Visible = actionPlan != null;
            // The import table needs a plan with zero errors; for example, a plan holding two
            // errors stays visible, but the import table is hidden.
            ImportDataTable.Visible = !(actionPlan == null || actionPlan.Errors.Count > 0);
        }

    /// <summary>
    /// Returns the cached plan, or null once nothing is cached or Options_DeleteActionPlan has
    /// removed it.
    /// </summary>
    protected ImportActionPlan ActionPlan_GetData()
        {
            return ImportActionPlan;
        }

    protected void ImportButton_Click(object sender, EventArgs e)
        {
            SubjectDataImportManager manager = DataCache.GetCachedObject<SubjectDataImportManager>("SubjectDataImportManager");
            manager.Import(ImportActionPlan);
            // The plan's Errors are read after Import has run on it, not just after validation.
            if (ImportActionPlan.Errors.Count > 0)
                {
                    // Each error is wrapped in a failed validator on the page, so it appears
                    // wherever the page reports validation results.
                    foreach (ValidationMessage message in ImportActionPlan.Errors)
                        {
                            // ReSharper disable SuggestBaseTypeForParameter
                            IValidator v = new FailedValidation(message);
                            // ReSharper restore SuggestBaseTypeForParameter
                            Page.Validators.Add(v);
                        }
                }
            else
                {
                    ActionPlan.Visible = false;
                    ImportDataTable.Visible = false;
                    ImportSuccessful.Visible = true;

                    Options.DeleteFile();

                    if (SubjectsImported != null)
                        SubjectsImported(this, e);
                }
        }

    protected void Options_DeleteActionPlan(object sender, EventArgs e)
        {
            // Only the plan is removed and the manager stays cached. The plan is then null, so
            // ShowActionPlan hides both the plan and the import table.
            DataCache.Remove(ActionPlanDataKey);
            ShowActionPlan();
        }
}
