/*
 * Edits one output interval (its name, baseline flag and time offsets) and checks that it does not
 * overlap its neighbours in the cached interval group. PreValidate switches off every
 * RequiredFieldValidator inside the control before server validation. OnPreRender switches them
 * back on before rendering. So those validators are active in the rendered page but not in the
 * server check that follows PreValidate. Validate runs the overlap check first and returns false
 * before the base validation runs if there is an overlap. Save writes the form values into Entity,
 * forcing zero offsets in days for a baseline interval.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Input.DataBound;
using RequiredFieldValidator = System.Web.UI.WebControls.RequiredFieldValidator;

public class OutputIntervals_Controls_Attributes : UpdateEntityUserControl<OutputInterval>
{
	protected ValidationSummary ValidationSummary;
	protected TextBox IntervalName;
	protected System.Web.UI.WebControls.CheckBox IsBaseline;
	protected TextBox TimeUnitsFromBaseline;
	protected ResourceCompareValidator TimeUnitsFromBaselineNotZero;
	protected ResourceCompareValidator TimeUnitsFromBaselineGreaterThanZero;
	protected ResourceDrop FromBaselineTimeUnit;
	protected TextBox MaxTimeUnitsBeforeInterval;
	protected TextBox MaxTimeUnitsAfterInterval;
	protected ResourceDrop BeforeAfterTimeUnit;
	protected TextBox SubjectDataEntryRangeText;
	protected ResourceDrop SubjectDataEntryRangeTimeUnit;

	/// <summary>
	/// Read from ViewState, so the value survives postbacks. It must be set before it is first
	/// read, because unboxing a missing (null) entry to bool throws.
	/// </summary>
	public bool CanChooseBaseline
	{
		get { return (bool)ViewState["CanChooseBaseline"]; }
		set { ViewState["CanChooseBaseline"] = value; }
	}

	public ProjectValue ProjectValue { get; set; }

	/// <summary>
	/// Fetched from the page's DataCache on every access, so it is the same group instance the
	/// hosting page edits and restores.
	/// </summary>
	protected OutputIntervalGroup OutputIntervalGroup
	{
		get { return DataCache.GetCachedObject<int, int, OutputIntervalGroup>(OutputIntervalDataLoaders.OutputIntervalGroup, true); }
	}

	public override void PreValidate()
	{
		base.PreValidate();

		// A baseline interval has no offset from itself, so both offset validators are disabled
		// when the box is checked and a zero offset is then accepted.
		TimeUnitsFromBaselineNotZero.Enabled = !IsBaseline.Checked;
		TimeUnitsFromBaselineGreaterThanZero.Enabled = !IsBaseline.Checked;

		// disable required attribute for all controls to control which ones are going to be validated
		IList<RequiredFieldValidator> fields = ControlUtils.FindAllChildren<RequiredFieldValidator>(this);
		foreach (RequiredFieldValidator validationControl in fields)
		{
			validationControl.Enabled = false;
		}
	}

	public override void Save()
	{
		OutputInterval interval = Entity;
		interval.IntervalName = IntervalName.Text;
		interval.IsBaseline = IsBaseline.Checked;
		// A baseline interval gets fixed values whatever the text boxes hold: a 0 offset, a 0
		// before/after window, and Days as both time units.
		if (IsBaseline.Checked)
		{
			interval.TimeUnitsFromBaseline = 0;
			interval.FromBaselineTimeUnit = IntervalTimeUnit.Days.ToString();
			interval.MaxTimeUnitsBeforeInterval = 0;
			interval.MaxTimeUnitsAfterInterval = 0;
			interval.MaxBeforeAfterTimeUnit = IntervalTimeUnit.Days.ToString();
		}
		else
		{
			// Blank or unparsable text falls back to 0 here and for the "before" window.
			interval.TimeUnitsFromBaseline = TypeConvert.ChangeType<int>(TimeUnitsFromBaseline.Text, 0);
			interval.FromBaselineTimeUnit = FromBaselineTimeUnit.SelectedValue;
			interval.MaxTimeUnitsBeforeInterval = TypeConvert.ChangeType<int>(MaxTimeUnitsBeforeInterval.Text, 0);
			interval.MaxTimeUnitsAfterInterval = TypeConvert.ChangeType<int>(MaxTimeUnitsAfterInterval.Text);
			interval.MaxBeforeAfterTimeUnit = BeforeAfterTimeUnit.SelectedValue;
		}
	}

	public override bool Validate()
	{
		// Reads the raw form values directly, not from Entity, because Save has not yet copied
		// them in when validation runs.
		int timeUnitsFromBaseline = TypeConvert.ChangeType<int>(TimeUnitsFromBaseline.Text, 0);
		string fromBaselineTimeUnit = FromBaselineTimeUnit.SelectedValue;
		int maxTimeUnitsBeforeInterval = TypeConvert.ChangeType<int>(MaxTimeUnitsBeforeInterval.Text, 0);
		int maxTimeUnitsAfterInterval = TypeConvert.ChangeType<int>(MaxTimeUnitsAfterInterval.Text);
		string maxBeforeAfterTimeUnit = BeforeAfterTimeUnit.SelectedValue;

		string overlapAboveName = OutputIntervalGroup.DoesIntervalOverlap(Entity.IntervalId, timeUnitsFromBaseline,
			fromBaselineTimeUnit, maxTimeUnitsBeforeInterval, maxTimeUnitsAfterInterval, maxBeforeAfterTimeUnit);

		// A non-empty result is the name of the interval this one overlaps. It is reported as a
		// failed "IntervalOverlaps" validator carrying that name, and base validation is skipped.
		if (!String.IsNullOrEmpty(overlapAboveName))
		{
			Page.Validators.Add(new FailedValidation("IntervalOverlaps", overlapAboveName));
			return false;
		}
		else
		{
			return base.Validate();
		}
	}

	protected override void OnPreRender(EventArgs e)
	{
		// Undoes the blanket disabling done in PreValidate, so the required-field validators
		// render enabled.
		IList<RequiredFieldValidator> fields = ControlUtils.FindAllChildren<RequiredFieldValidator>(this);
		foreach (RequiredFieldValidator validationControl in fields)
		{
			validationControl.Enabled = true;
		}

		base.OnPreRender(e);
	}
}
