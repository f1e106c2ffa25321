/*
 * Adds or edits an Interval on a page whose tabs are user controls shown one at a time in an
 * ActivatableControlPanel. The entity comes from the data cache, keyed by interval and project.
 * Both save buttons go through AttemptToPersist, which validates first. If variable group statuses
 * may need resetting, it shows a confirm dialog and remembers the pending action in view state;
 * otherwise it saves at once. OnValidate enforces the deactivation, variable group and encounter
 * rules, switching to the tab that needs fixing. It also lets the expression controls apply their
 * edits. SaveToDatabase writes through IntervalManager and resets subject report templates when
 * the entity reports they need it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using NLog;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Sessions;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;

public class Intervals_Update : UpdateEntityBasePage<Interval>
{
    protected ToolbarImageButton SaveAndReturnButton;
    protected ToolbarImageButton SaveAndContinueButton;
    protected RefreshButton RefreshButton;

    protected System.Web.UI.WebControls.LinkButton DialogCancelButton;
    protected System.Web.UI.WebControls.LinkButton ConfirmStatusChangeButton;
    protected System.Web.UI.WebControls.LinkButton ConfirmStatusChangeCancelButton;

    protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
    protected ActivationButton AttributesButton;
    protected ActivationButton IntervalVariableGroupsButton;
    protected ActivationButton IntervalVariableSettingsButton;
    protected ActivationButton ReconciliationButton;
    protected ActivationButton IntervalPortalOptions;
    protected ActivationButton IntervalExpressionButton;
    protected ActivationButton ScreeningExpressionButton;
    protected ActivatableControlPanel ActivatableControlPanel;
    protected Intervals_Controls_Attributes AttributesList;
    protected Intervals_Controls_VariableGroupSelector VariableGroupSelector;
    protected Intervals_Controls_IntervalVariableSettings IntervalVariableSettings;
    protected Intervals_Controls_Reconciliation ReconciliationConfig;
    protected Intervals_Controls_PortalOptions PortalOptions;
    protected Intervals_Controls_IntervalExpression IntervalExpressionControl;
    protected Intervals_Controls_ScreeningExpression ScreeningExpressionControl;
    protected System.Web.UI.UpdatePanel ConfirmStatusChangeUpdatePanel;
    protected Panel ConfirmStatusChangePanel;
    protected CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList SetToUnknownRadioList;

    /// <summary>
    /// Kept in view state so the action chosen on the save click survives the postback made by the
    /// confirm dialog; empty string when unset.
    /// </summary>
    private string PostPersistAction
    {
        get { return (ViewState["PostPersistAction"] != null) ? (string)ViewState["PostPersistAction"] : ""; }
        set { ViewState["PostPersistAction"] = value; }
    }

	public override bool OnSave()
	{
        // Only the encounter rules are checked here; the fuller checks sit in OnValidate.
        return ValidateEncounterRules();
	}

	public override bool OnValidate()
	{
        Interval interval = Entity;

        // Applies only when the Attributes tab is shown and the user has unchecked Active on an
        // interval that was active when loaded.
        if (AttributesList.Visible && interval.IsActiveOriginal && !AttributesList.IsActiveChecked)
        {
            // A baseline, the first screening interval, or one with a screening expression cannot
            // be deactivated; the page switches to Attributes to show the error.
            if (AttributesList.IsBaselineChecked || interval.IsFirstScreeningInterval || ScreeningExpressionControl.HasScreeningExpression)
            {
                Validators.Add(new FailedValidation("IntervalCannotBeMadeInactive"));

                ActivatableControlPanel.GetActiveControl().Deactivate();
                AttributesList.Activate();
                return false;
            }
        }

	    // An interval must keep at least one variable group; without one the page switches to the
	    // selector tab.
	    if (!interval.IntervalVariableGroupSet.HasIntervalVariableGroups)
	    {
            // Save the current active tab first, which could be the 'Attributes' or 'Portal Options'
            // We must do this first before error handling, or any changes will be lost.
            if (!VariableGroupSelector.IsActive)
            {
                ((IUpdateEntityUserControl)ActivatableControlPanel.GetActiveControl()).Save();
            }

            Validators.Add(new FailedValidation("NoVariableGroupsSelected"));

            ActivatableControlPanel.GetActiveControl().Deactivate();
            VariableGroupSelector.Activate();
            return false;
        }

        // On failure ValidateEncounterRules has already added messages and switched tabs.
        if (!ValidateEncounterRules())
        {
            return false;
        }

        // Hidden expression controls are not saved; for the screening control, Save clears an
        // empty expression and sets DeterminesScreeningStatus.
        if (IntervalExpressionControl.Visible)
        {
            IntervalExpressionControl.Save();
	    }

	    if (ScreeningExpressionControl.Visible)
	    {
	        ScreeningExpressionControl.Save();
	    }

        return base.OnValidate();
	}

    protected void RefreshButton_Click(object sender, EventArgs e)
    {
        // Resets the attached groups' display order and rebinds so the boxes show the new values.
        if (VariableGroupSelector.Visible)
        {
            Entity.IntervalVariableGroupSet.ResetAllVariableGroupsDisplayOrder();
            VariableGroupSelector.ReDataBind();
        }
    }

    private bool ValidateEncounterRules()
    {
        // Checked only while the Portal Options tab is not the active one and some attached group
        // allows subject data entry.
        if (!PortalOptions.IsActive && Entity.IntervalVariableGroupSet.HasAnyVariableGroupsForSubjectDataEntry)
        {
            // Both create and edit rules must be set; one failure is added per missing rule, so
            // two missing rules give two messages.
            if (!Entity.EncounterSubjectCreateRule.HasValue || !Entity.EncounterSubjectEditRule.HasValue)
            {
                if (!Entity.EncounterSubjectCreateRule.HasValue)
                {
                    Validators.Add(new FailedValidation("EncounterSubjectCreateRuleCannotBeNull"));
                }
                if (!Entity.EncounterSubjectEditRule.HasValue)
                {
                    Validators.Add(new FailedValidation("EncounterSubjectEditRuleCannotBeNull"));
                }

                // Switches to Portal Options and rebinds it so the user sees the fields to fill
                // in.
                ActivatableControlPanel.GetActiveControl().Deactivate();
                PortalOptions.Activate();
                PortalOptions.ReDataBind();
                return false;
            }
        }

        return true;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        // Starts from the global parameters and adds the interval and project ids used as cache
        // keys.
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters["intervalId"] = EntityId;
        parameters["projectId"] = ContextManager.Current.CurrentProjectId;
        return parameters;
    }

    protected override Interval GetEntity()
    {
        if (EntityId == null)
        {
            // A null EntityId means a new interval, loaded through the add loader.
            return DataCache.GetCachedObject<int, int, int, Interval>(IntervalDataLoaders.SetupDataForAdd);
        }

        var interval = DataCache.GetCachedObject<int, int, int, Interval>(IntervalDataLoaders.SetupDataForUpdate);
        // the cache was not filled with this parameter originally.
        DataCache.Parameters["projectId"] = interval.ProjectId;
        
        return interval;
    }

    protected override void OnPreRender(System.EventArgs e) 
    {
        // Our concern is mostly around this page being used because only a postback can create a circumstance where the 
        // entity has been changed via the portal. 
        if (IsPostBack)
        {
            // Rebinds on each postback so the list reflects changes the selector's event handlers
            // made to the entity earlier in the request.
            VariableGroupSelector.ReDataBind();
        }
        
        base.OnPreRender(e);
    }

    protected void ConfirmStatusChangeButton_Click(object sender, EventArgs e)
    {
        // The radio list's selected value becomes the flag for setting completion statuses to
        // unknown.
        var setToUnknown = TypeConvert.ChangeType<bool>(SetToUnknownRadioList.SelectedValue);
        bool saved = SaveToDatabase(setToUnknown);

        // Navigates back only when the save succeeded and the pending action was SaveAndReturn.
        if (saved && PostPersistAction == "SaveAndReturn")
        {
            SessionManager.PageHistory.ToPreviousPage();
        }
    }

    protected void ConfirmStatusChangeCancelButton_Click(object sender, EventArgs e)
    {
        // Hides the confirm panel and refreshes its update panel.
        ConfirmStatusChangePanel.Visible = false;
        ConfirmStatusChangeUpdatePanel.Update();
    }

    protected void SaveAndContinue_Click(object sender, EventArgs e)
    {
        AttemptToPersist("SaveAndContinue");
    }

    protected void SaveAndReturn_Click(object sender, EventArgs e)
    {
        if (AttemptToPersist("SaveAndReturn"))
        {
            SessionManager.PageHistory.ToPreviousPage();
        }
    }

    private bool AttemptToPersist(string postPersistAction)
    {
        // Runs validation so IsValid below reflects it.
        PerformValidate();

        bool shouldAskToSetToUnknown = Entity.ShouldAskToSetVariableGroupsToUnknown();

        // Stops before the dialog when validation failed; without a dialog, the outcome rests on
        // SaveToDatabase.
        if (shouldAskToSetToUnknown && !IsValid)
        {
            return false;
        }

        // Used by ConfirmStatusChangeButton_Click once the confirmation has been answered.
        PostPersistAction = postPersistAction;

        if (shouldAskToSetToUnknown)
        {
            ConfirmStatusChangePanel.Visible = true;
            ConfirmStatusChangeUpdatePanel.Update();
            
            // Show confirmation panel
            ShowDialog("_confirmSubjectStatusChangeDialog");

            // Returns false so SaveAndReturn does not navigate yet;
            // ConfirmStatusChangeButton_Click finishes the save.
            return false;
        }
        
        return SaveToDatabase(false);
    }

    private void Page_Load(object sender, EventArgs e)
    {
        // Asks the browser for IE 8 document mode.
        IEDocumentVersion = "IE=8";

        // On first load, a remembered Screening Expression tab is replaced with Attributes for a
        // baseline interval or one with TimeUnitsFromBaseline above 0.
        if (!Page.IsPostBack && SessionManager.UserPreference.GetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, "") == ScreeningExpressionControl.ID)
        {
            if (Entity.TimeUnitsFromBaseline > 0 || Entity.IsBaseline)
            {
                UserPreference.SetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, AttributesList.ID);            
            }
        }
    }
    private bool SaveToDatabase(bool setAllCompletionStatusesToUnknown)
    {
        if (Save())
        {
            // Takes the entity again from the cache through GetEntity.
            Interval entity = GetEntity();
            Session session = CymeVikPrincipal.Current.Session;

            // Read before UpdateData runs, and used afterward to decide on the template reset.
            bool reportTemplatesChanged = entity.ShouldUpdateReportTemplates();

            // Writes the interval with the current user and customer ids and the unknown-status
            // flag.
            IntervalManager.UpdateData(session.UserId, session.CustomerId, entity, setAllCompletionStatusesToUnknown);

            if (reportTemplatesChanged)
            {
                // Resets all subject report templates for the interval's project.
                ServiceLocator<IReportTemplateServices>.Instance.ResetAllSubjectReportTemplates(session.UserId, entity.ProjectId);
            }

            // If attributes was open for a new interval, we need to rebind to get any auto-selections and clear the extra textboxes.
            // Like when making a new third encounter with a pre-existing baseline and no label.
            if (AttributesList.IsActive)
            {
                AttributesList.ReDataBind();
            }

            return true;
        }
        return false;
    }

    protected void DialogCancelButton_Click(object sender, EventArgs e)
    {
        // Same behaviour as ConfirmStatusChangeCancelButton_Click.
        ConfirmStatusChangePanel.Visible = false;
        ConfirmStatusChangeUpdatePanel.Update();
    }
}
