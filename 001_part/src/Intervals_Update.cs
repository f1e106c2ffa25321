/*
 * An add-or-edit page for an Interval. It loads the entity from a data cache and checks that
 * variable groups are selected, and that at least one of them allows subject data entry when
 * subjects may create. It then stores the entity through IntervalManager.UpdateData. Both save
 * buttons go through AttemptToPersist. When the entity says the user should be asked about
 * resetting variable group completion statuses, a confirmation dialog is shown and the requested
 * action is kept in ViewState. ConfirmStatusChangeButton_Click then saves with the user's choice
 * and, after a successful "SaveAndReturn", goes back to the previous page.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Caching;
using System.Web.Profile;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using CymeVik.Business;
using CymeVik.Business.Variables;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Permissions;
using CymeVik.Business.Net;
using CymeVik.Business.Azure.Blob.Components;
using CymeVik.Business.Queries;
using CymeVik.Business.Forms;
using CymeVik.Business.Queries.Reports;
using CymeVik.Business.Queries.OrderBy;
using CymeVik.Common;
using CymeVik.Common.Core;
using CymeVik.Data.Xsd;
using CymeVik.Data.DbConnections;
using CymeVik.Linq;
using CymeVik.Net.Components;
using DataAccess = CymeVik.Data.DataAccess;
using WebSite;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Controls.Text;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Controls.Views;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.UserControls;
public class Intervals_Update : UpdateEntityBasePage<Interval>, IRequiresSessionState {
    
    protected ToolbarImageButton SaveAndReturnButton;

    protected ToolbarImageButton SaveAndContinueButton;

    protected LinkButton DialogCancelButton;

    protected LinkButton ConfirmStatusChangeButton;

    protected ActivationButton AttributesButton;

    protected ActivationButton IntervalVariableGroupsButton;

    protected ActivationButton IntervalExpressionButton;

    protected ActivationButton ScreeningExpressionButton;
    
    protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;    
    
    protected Intervals_Controls_Attributes AttributesList;
    
    protected Intervals_Controls_VariableGroupSelector VariableGroupSelector;
    
    protected Intervals_Controls_IntervalExpression IntervalExpressionControl;
    
    
    protected Intervals_Controls_ScreeningExpression ScreeningExpressionControl;
    
    protected ActivatableControlPanel ActivatableControlPanel;
    
    protected CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList SetToUnknownRadioList;
    
    protected Panel ConfirmStatusChangePanel;
    
    protected UpdatePanel ConfirmStatusChangeUpdatePanel;
    
    protected new DefaultProfile Profile {
        get {
            return ((DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected new ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// Kept in ViewState so the action chosen before the confirmation dialog survives the postback
    /// that the dialog's confirm button raises; reads as an empty string when nothing was stored.
    /// </summary>
    private string PostPersistAction
    {
        get
        {
            return (this.ViewState["PostPersistAction"] != null) ? String.Format("{0}", this.ViewState["PostPersistAction"]) : "";
        }
        set
        {
            this.ViewState["PostPersistAction"] = value;
        }
    }

    public override bool OnSave()
    {
        return true;
    }

    /// <summary>
    /// On any failure the method records a named FailedValidation, deactivates whatever panel is
    /// showing, activates the variable group selector so the user lands where the problem is, and
    /// returns false.
    /// </summary>
    public override bool OnValidate()
    {
        Interval entity = Entity;

        // If no variable groups are selected, save any changes made in the active control and show the variable group selector.
        if (!entity.IntervalVariableGroupSet.HasIntervalVariableGroups)
        {
            // Is variable group selector active?
            if (false == VariableGroupSelector.IsActive)
            {
                // Nope.  Save any changes made in the active control.
                ((IUpdateEntityUserControl)this.ActivatableControlPanel.GetActiveControl()).Save();
            }

            // And then show the variable group selector, including a validator presenting a selection
            // error if the user doesn't select something.
            Validators.Add(new FailedValidation("NoVariableGroupsSelected"));
            this.ActivatableControlPanel.GetActiveControl().Deactivate();
            VariableGroupSelector.Activate();
            return false;
        }

        // Rows marked Deleted or Detached are ignored, so groups removed during this edit cannot
        // satisfy the rule that one group must let subjects enter data.
        if (entity.AllowSubjectsToCreate && false == ((VariableGroupSet)entity.IntervalVariableGroupSet).DataTable.Any(ivg => ivg.RowState != System.Data.DataRowState.Deleted && 
                                                                                                ivg.RowState != System.Data.DataRowState.Detached && 
                                                                                                ivg.AllowSubjectsToEnterData))
        {
            // See above...
            Validators.Add(new FailedValidation("NoVariableGroupAllowsSubjectsToEnterData"));
            this.ActivatableControlPanel.GetActiveControl().Deactivate();
            VariableGroupSelector.Activate();
            return false;
        }

        // Edits in the expression controls are pushed into the entity before base validation runs,
        // but only for controls currently visible.
        if (this.IntervalExpressionControl.Visible)
            this.IntervalExpressionControl.Save();

        if (this.ScreeningExpressionControl.Visible)
            this.ScreeningExpressionControl.Save();

        return base.OnValidate();
    }

    /// <summary>
    /// Cache key parameters start from the global set and add the interval id, which has no value
    /// when adding, and the current project id.
    /// </summary>
    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters["intervalId"] = EntityId;
        parameters["projectId"] = ContextManager.Current.CurrentProjectId;
        return parameters;
    }

    protected override Interval GetEntity()
    {
        if (EntityId.HasValue)
        {
            // Existing intervals use the update loader, and the projectId parameter is then
            // replaced with the interval's own project so later cache lookups are keyed to it.
            Interval result = DataCache.GetCachedObject<int, int, int, Interval>(IntervalDataLoaders.SetupDataForUpdate);
            DataCache.Parameters["projectId"] = result.ProjectId.Value;
            return result;
        }
        else
        {
            return DataCache.GetCachedObject<int, int, int, Interval>(IntervalDataLoaders.SetupDataForAdd);
        }
    }

    /// <summary>
    /// On postbacks the selector is rebound after event handlers have run, so it renders the
    /// selection as changed by this request.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
        if (IsPostBack)
        {
            VariableGroupSelector.ReDataBind();
        }

        base.OnPreRender(e);
    }

    protected void ConfirmStatusChangeButton_Click(object sender, EventArgs e)
    {
        // The radio list's value becomes the bool passed on as setAllCompletionStatusesToUnknown.
        bool setVariableGroupCompletionStatusToUnknown = CymeVik.Common.Core.TypeConvert.ChangeType<bool>(this.SetToUnknownRadioList.SelectedValue);

        // Navigation happens here rather than in SaveAndReturn_Click, because that click returned
        // false when it opened the dialog.
        bool saved = SaveToDatabase(setVariableGroupCompletionStatusToUnknown);

        // If the attempted save was triggered by "SaveAndReturn", navigate back to previously viewed page
        if (saved && PostPersistAction == "SaveAndReturn")
        {
            SessionManager.PageHistory.ToPreviousPage();
        }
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

    /// <summary>
    /// Returns true only when the entity was saved right away; returns false when validation fails,
    /// when the save fails, or when the confirmation dialog was opened instead. For example,
    /// "SaveAndReturn" on an interval that needs the question returns false, so no navigation
    /// happens until the confirm click.
    /// </summary>
    bool AttemptToPersist(string postPersistAction)
    {
        bool shouldAskToSeeIfTheyWantToSetVariableGroupsToUnknown =

            Entity.ShouldAskToSetVariableGroupsToUnknown();

        // Only validate if we are going to ask the user if they want to set
        // variable group completion statuses to unknown.
        if (shouldAskToSeeIfTheyWantToSetVariableGroupsToUnknown && !IsValid)
            return false;

        // Recorded before the dialog opens so the confirm handler knows whether to navigate
        // afterwards.
        this.PostPersistAction = postPersistAction;

        if (shouldAskToSeeIfTheyWantToSetVariableGroupsToUnknown)
        {
            this.ConfirmStatusChangePanel.Visible = true;
            this.ConfirmStatusChangeUpdatePanel.Update();
            ShowDialog("_confirmSubjectStatusChangeDialog");
            return false;
        }
        else
        {
            // No question is needed, so the save runs with completion statuses left unchanged.
            return SaveToDatabase(false);
        }
    }

    /// <summary>
    /// On the first request, a remembered screening expression panel is swapped for the attributes
    /// list when the interval is a baseline or has a positive TimeUnitsFromBaseline.
    /// </summary>
    private void Page_Load(object sender, System.EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            string activePanel = SessionManager.UserPreference.GetValue<string>(ActivatableControlPanel.ActivatedPanelPreferenceId, "");

            if (activePanel == this.ScreeningExpressionControl.ID && (Entity.TimeUnitsFromBaseline > 0 || Entity.IsBaseline))
            {
                UserPreference.SetValue<string>(ActivatableControlPanel.ActivatedPanelPreferenceId, AttributesList.ID);
            }
        }
    }

    /// <summary>
    /// Runs the base Save first and writes to the database only if it succeeds. The entity comes
    /// from GetEntity, which reads the cache again, and is sent with the session's user and
    /// customer ids.
    /// </summary>
    bool SaveToDatabase(bool setAllCompletionStatusesToUnknown)
    {

        if (Save())
        {
            Interval entity = GetEntity();
            AuthorizationContext2 authContext = SessionManager.AuthorizationContext;
            IntervalManager.UpdateData(authContext.UserId, authContext.CustomerId, entity, setAllCompletionStatusesToUnknown);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only the panel is hidden; the stored PostPersistAction stays until the next save attempt
    /// overwrites it.
    /// </summary>
    protected void DialogCancelButton_Click(object sender, EventArgs e)
    {
        // Hide the confirmation panel on Cancel.
        ConfirmStatusChangePanel.Visible = false;
        ConfirmStatusChangeUpdatePanel.Update();
    }
}
