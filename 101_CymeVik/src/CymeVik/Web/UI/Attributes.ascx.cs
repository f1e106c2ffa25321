/*
 * Edits an Interval entity's attribute fields on one tab of a form. Save copies the checkboxes,
 * text boxes and drop-downs onto the entity, and Validate checks the interval's timing against
 * other intervals. PreValidate disables every RequiredFieldValidator before validation, and
 * OnPreRender enables them all again, so they are skipped during this validation pass but active
 * in the rendered page. When the baseline box is checked, the timing inputs are ignored and fixed
 * values are written instead. The public Is...Checked properties let the hosting page read the raw
 * checkbox states before Save runs.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;
using CymeVik.Business.IntervalsNS;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation.Utils;
using ControlUtils=CymeVik.Web.UI.Utils.ControlUtils;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI
{
    public partial class Intervals_Controls_Attributes
		: UpdateEntityUserControl<Interval>
    {

		public bool CanChooseBaseline
		{
			// Reading this before any value has been set throws, because unboxing a missing
			// ViewState entry to bool fails.
			get { return (bool)ViewState["CanChooseBaseline"]; }
			set { ViewState["CanChooseBaseline"] = value; }
		}

        public ProjectValue ProjectValue { get; set; }

        /// <summary>
        /// This reads the checkbox rather than the entity, so the host page sees the user's current
        /// choice even before Save copies it.
        /// </summary>
        public bool IsAllowSubjectsToCreateChecked
        {
            get { return AllowSubjectsToCreate.Checked; }
        }

        public bool IsActiveChecked
        {
            get { return IsActive.Checked; }
        }

        public bool IsBaselineChecked 
        {
            get { return IsBaseline.Checked; }
        }

        public override void Save()
        {
            var entity = Entity;

            entity.AllowSubjectsToCreate = AllowSubjectsToCreate.Checked;
            entity.IntervalName = IntervalName.Text;
            entity.IsIntervalFixed = IsIntervalFixed.Checked;
            entity.IsActive = IsActive.Checked;
            entity.IsBaseline = IsBaseline.Checked;
            entity.IncludeInFollowupSchedule = IncludeInFollowupSchedule.Checked;

			// A baseline interval is its own reference point, so its offset and before-window are
			// 0. Its unit is the "IntervalTimeUnit" resource list entry keyed "Days", whatever the
			// drop-down holds.
			if (IsBaseline.Checked)
			{
				entity.TimeUnitsFromBaseline = 0;
				var intervalTimeUnits = ApplicationContext.ResourceProvider.GetList<string>(ResourceType.Xml, "IntervalTimeUnit");
				entity.FromBaselineTimeUnit = intervalTimeUnits["Days"];
				entity.MaxTimeUnitsBeforeInterval = 0;
			}
			else
			{
				entity.TimeUnitsFromBaseline = TimeUnitsFromBaseline.Text.ChangeType(0);
				entity.FromBaselineTimeUnit = FromBaselineTimeUnit.SelectedValue;
				entity.MaxTimeUnitsBeforeInterval = MaxTimeUnitsBeforeInterval.Text.ChangeType(0);
			}

			// The after-window and its unit are written on both branches, so a baseline interval
			// keeps the after-window the user entered.
			entity.MaxTimeUnitsAfterInterval = MaxTimeUnitsAfterInterval.Text.ChangeType<int>();
	        entity.MaxBeforeAfterTimeUnit = BeforeAfterTimeUnit.SelectedValue;

            entity.SubjectDataEntryInstructionTemplate = SubjectDataEntryInstructionTemplate.Content;

			// A fixed interval's usage type follows from the sign of its offset. For example,
			// TimeUnitsFromBaseline = -7 gives PreBaseline, while 0 (every baseline interval) or
			// 14 gives PostBaseline. Non-fixed intervals use the IntervalType selection.
			if (IsIntervalFixed.Checked)
			{
                entity.IntervalUsageType = 
                    entity.TimeUnitsFromBaseline < 0
                    ? IntervalUsageType.PreBaseline
                    : IntervalUsageType.PostBaseline;
			}
			else
			{
                entity.IntervalUsageType = (IntervalUsageType)IntervalType.SelectedValue.ChangeType<IntervalUsageType>();
            }
        }

		public override void PreValidate()
		{
			base.PreValidate();
			
			// The offset comparison validators apply only to fixed, non-baseline intervals. Save
			// forces baseline offsets to 0, and non-fixed intervals take their type from the
			// drop-down.
			TimeUnitsFromBaselineNotZero.Enabled = !IsBaseline.Checked && IsIntervalFixed.Checked;
			TimeUnitsFromBaselineGreaterThanZero.Enabled = !IsBaseline.Checked && IsIntervalFixed.Checked;

			// These are re-enabled in OnPreRender, so they stay off only between here and
			// rendering.
			var requiredFieldValidators = ControlUtils.FindAllChildren<RequiredFieldValidator>(this);
			foreach (var requiredFieldValidator in requiredFieldValidators)
			{
				requiredFieldValidator.Enabled = false;
			}
		}

        /// <summary>
        /// Input is read the same way as in Save: for a baseline interval the offset and
        /// before-window stay 0. Only fixed intervals are checked for overlap.
        /// </summary>
        public override bool Validate()
        {
			var isBaseline = IsBaseline.Checked;
			var isIntervalFixed = IsIntervalFixed.Checked;
			int timeUnitsFromBaseline = 0;
			int maxTimeUnitsBeforeInterval = 0;
			
			if (!isBaseline)
			{
				timeUnitsFromBaseline = TimeUnitsFromBaseline.Text.ChangeType(0);
				maxTimeUnitsBeforeInterval = MaxTimeUnitsBeforeInterval.Text.ChangeType(0);
			}

			var fromBaselineTimeUnit = FromBaselineTimeUnit.SelectedValue;
	        int maxTimeUnitsAfterInterval = MaxTimeUnitsAfterInterval.Text.ChangeType<int>();
	        var beforeAfterTimeUnit = BeforeAfterTimeUnit.SelectedValue;

	        string overlapMessage = null;
			if (isIntervalFixed)
			{
                int projectId = Entity.ProjectId;
                 overlapMessage = IntervalManager.DoesIntervalOverlap(projectId, Entity.IntervalId, timeUnitsFromBaseline, fromBaselineTimeUnit, maxTimeUnitsBeforeInterval, 
                    maxTimeUnitsAfterInterval, beforeAfterTimeUnit);			
			}

			// A non-empty overlap message adds a FailedValidation keyed "IntervalOverlaps" and
			// returns false without running base validation.
			if (!string.IsNullOrEmpty(overlapMessage))
			{
				Page.Validators.Add(new Web.UI.Controls.Validators.FailedValidation("IntervalOverlaps", overlapMessage));
				return false;
			}

            return base.Validate(); 
        }

		protected override void OnPreRender(EventArgs e)
		{
			// Re-enables every RequiredFieldValidator that PreValidate disabled, before the base
			// pre-render runs.
			var requiredFieldValidators = ControlUtils.FindAllChildren<RequiredFieldValidator>(this);
			foreach (var requiredFieldValidator in requiredFieldValidators)
			{
				requiredFieldValidator.Enabled = true;
			}
			
			base.OnPreRender(e);
		}

    }

}
