/*
 * Hosts the interval editing page, where tabbed user controls (attributes, variable groups,
 * interval and screening expressions) share one Interval loaded through the data cache. Both save
 * buttons go through AttemptToPersist, which validates first. When the entity says variable group
 * completion statuses may need resetting, it shows a confirmation dialog instead of saving. The
 * confirm button then saves with the user's choice. The requested follow-up action is kept in
 * ViewState across that postback, so Save and Return still navigates back after confirmation.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Subjects;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.History;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Navigation.Utils;
using CymeVik.Web.UI.ViewHelpers;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI
{

    public partial class Intervals_Update
        : UpdateEntityBasePage<Interval>
    {

		/// <summary>
		/// ViewState carries this across the postback between AttemptToPersist and
		/// ConfirmStatusChangeButton_Click; an unset value reads as an empty string.
		/// </summary>
		private string PostPersistAction
		{
			get { return (ViewState["PostPersistAction"] == null ? "" : (string) ViewState["PostPersistAction"]); }
			set { ViewState["PostPersistAction"] = value; }
		}
		public bool IsReadOnly { get { return ProjectValue.IsSlave; } }

		/// <summary>
		/// Adds no save step of its own and always reports success.
		/// </summary>
		public override bool OnSave()
		{
			return true;
		}

        /// <summary>
        /// Each failing rule adds a FailedValidation, deactivates the current tab and activates the
        /// tab where the problem can be fixed, then returns false before later rules run. The
        /// expression tabs are saved only after every rule passes.
        /// </summary>
        public override bool OnValidate()
        {
			var entity = Entity;

			// Doesn't allow a baseline or screening interval to be set to inactive
			if (AttributesList.Visible && entity.IsActiveOriginal && !AttributesList.IsActiveChecked)
			{
				// Screening status counts when the interval is the first screening interval or the
				// screening tab holds a non-default expression.
				if (AttributesList.IsBaselineChecked || entity.IsFirstScreeningInterval || ScreeningExpressionControl.HasScreeningExpression)
				{
					Page.Validators.Add(new FailedValidation("IntervalCannotBeMadeInactive"));
					ActivatableControlPanel.GetActiveControl().Deactivate();
					AttributesList.Activate();
					return false;
				}
			}

			if (!entity.IntervalVariableGroupSet.HasIntervalVariableGroups)
			{
				// Always save changes to this First in case there are unsaved changes on the attributes tab, etc.
				if (!VariableGroupSelector.IsActive)
				{
					((IUpdateEntityUserControl)ActivatableControlPanel.GetActiveControl()).Save();
				}

				Page.Validators.Add(new FailedValidation("NoVariableGroupsSelected"));
				ActivatableControlPanel.GetActiveControl().Deactivate();
				VariableGroupSelector.Activate();
				return false;
			}

			if (AttributesList.IsAllowSubjectsToCreateChecked)
			{
				// Deleted and Detached rows are ignored, so a group removed in this session cannot
				// satisfy the rule; at least one remaining group must allow subjects to enter
				// data.
				if (!entity.IntervalVariableGroupSet.DataTable.Any(ivg => ivg.RowState != DataRowState.Deleted && ivg.RowState != DataRowState.Detached && ivg.AllowSubjectsToEnterData))
				{
					Page.Validators.Add(new FailedValidation("NoVariableGroupAllowsSubjectsToEnterData"));
					ActivatableControlPanel.GetActiveControl().Deactivate();
					VariableGroupSelector.Activate();
					return false;
				}
			}

			// A hidden expression tab is not saved, so the entity's expression for it is left
			// unchanged.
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


	    protected override IDictionary GetDataCacheParameters()
	    {
		    // Starts from the global parameters and adds the interval and project ids; intervalId
		    // is null when a new interval is being added.
		    var dataCacheParameters = ContextManager.Current.GetGlobalParameters();
			dataCacheParameters["intervalId"] = EntityId;
			dataCacheParameters["projectId"] = ContextManager.Current.CurrentProjectId;

		    return dataCacheParameters;
	    }


        /// <summary>
        /// With no EntityId, the add loader supplies a new interval. Otherwise the update loader
        /// loads it and the cache's projectId is replaced with the interval's own project id for
        /// later lookups.
        /// </summary>
        protected override Interval GetEntity()
        {
            if (!EntityId.HasValue)
            {
                return DataCache.GetCachedObject<int, int, int, Interval>(IntervalDataLoaders.SetupDataForAdd);
            }

			var entity = DataCache.GetCachedObject<int, int, int, Interval>(IntervalDataLoaders.SetupDataForUpdate);
			DataCache.Parameters["projectId"] = entity.ProjectId;
			return entity;
        }

		protected override void OnPreRender(EventArgs e)
		{
			// On postbacks the selector is rebound before rendering, so its list reflects groups
			// added or removed in this request.
			if (IsPostBack)
			{
				VariableGroupSelector.ReDataBind();
			}

			base.OnPreRender(e);
		}


        protected void ConfirmStatusChangeButton_Click(object sender, EventArgs e)
		{
			// The selected value, converted to bool, decides whether SaveToDatabase resets all
			// completion statuses to unknown.
			var setAllCompletionStatusesToUnknown = SetToUnknownRadioList.SelectedValue.ChangeType<bool>();
			SaveToDatabase(setAllCompletionStatusesToUnknown);

			// Uses the action stored before the dialog appeared; Save and Continue leaves the user
			// on this page.
			if (PostPersistAction == "SaveAndReturn")
			{
				SessionManager.PageHistory.ToPreviousPage();
			}
		}

		protected void ConfirmStatusChangeCancelButton_Click(object sender, EventArgs e)
		{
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

		/// <summary>
		/// Returns true only when the data was written without a dialog. If a status prompt is
		/// needed, invalid input stops here. Otherwise the dialog opens and false is returned,
		/// leaving the write to ConfirmStatusChangeButton_Click.
		/// </summary>
		private bool AttemptToPersist(string postPersistAction)
		{
			PerformValidate();

			var shouldAskToSetStatuses = Entity.ShouldAskToSetVariableGroupsToUnknown();
			if (shouldAskToSetStatuses && !IsValid)
			{
				return false;
			}

			// This must be stored before the dialog opens, because the confirmation arrives in a
			// later postback.
			PostPersistAction = postPersistAction;

			if (shouldAskToSetStatuses)
			{
				ConfirmStatusChangePanel.Visible = true;
				ConfirmStatusChangeUpdatePanel.Update();
				ShowDialog("_confirmSubjectStatusChangeDialog");
				return false;
			}

			return SaveToDatabase(false);
		}

		private void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				// Handles the scenario when a user is on the screening calculation tab, they
				// check the baseline button on the attributes tab. We need to switch off the
				// screening calculation tab.
				var activatedPanelId = SessionManager.UserPreference.GetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, "");
				// Besides the baseline case, a positive offset such as TimeUnitsFromBaseline = 7
				// also moves the stored tab preference to the attributes tab.
				if (activatedPanelId == ScreeningExpressionControl.ID)
				{
					if (Entity.TimeUnitsFromBaseline > 0 || Entity.IsBaseline)
					{
						UserPreference.SetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, AttributesList.ID);
					}
				}
			}
		}

		/// <summary>
		/// Writes through IntervalManager.UpdateData with the user and customer ids from the
		/// authorization context, and only when Save() returns true.
		/// </summary>
		private bool SaveToDatabase(bool setAllCompletionStatusesToUnknown)
		{
			if (Save())
			{
                var entity = GetEntity();
                var context = SessionManager.AuthorizationContext;

                IntervalManager.UpdateData(context.UserId, context.CustomerId, entity, setAllCompletionStatusesToUnknown);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Hides the confirmation panel and refreshes its update panel without saving.
		/// </summary>
		protected void DialogCancelButton_Click(object sender, EventArgs e)
		{
			ConfirmStatusChangePanel.Visible = false;
			ConfirmStatusChangeUpdatePanel.Update();
		}



    }

}
