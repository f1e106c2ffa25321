/*
 * Edits the fields of a single output interval. PreValidate sets the offset validators by the
 * baseline checkbox and disables every child RequiredFieldValidator, and OnPreRender enables them
 * again. Validate copies the form values into a temporary interval, aligns it and asks the cached
 * group whether it overlaps another interval, and it only runs the base validation when there is
 * no overlap. Save writes the form into the entity. A baseline interval gets zero offsets and Days
 * as its units.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Intervals;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;


/// <summary>
/// Control contains the attribute fields of the OutputInterval Entity.
/// </summary>
public class OutputIntervals_Controls_Attributes : UpdateEntityUserControl<OutputInterval>
{
    #region Controls
    protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox IntervalName;
    protected System.Web.UI.WebControls.CheckBox IsBaseline;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox TimeUnitsFromBaseline;
    protected CymeVik.Web.UI.Controls.Validators.ResourceCompareValidator TimeUnitsFromBaselineNotZero;
    protected CymeVik.Web.UI.Controls.Validators.ResourceCompareValidator TimeUnitsFromBaselineGreaterThanZero;
    protected CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop FromBaselineTimeUnit;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox MaxTimeUnitsBeforeInterval;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox MaxTimeUnitsAfterInterval;
    protected CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop BeforeAfterTimeUnit;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox SubjectDataEntryRangeText;
    protected CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop SubjectDataEntryRangeTimeUnit;
    #endregion

    #region Properties

    public bool CanChooseBaseline
    {
        // Unboxing a missing ViewState entry throws, so this must be assigned before it is first
        // read. Once assigned, the value persists across postbacks.
        get { return (bool)this.ViewState["CanChooseBaseline"]; }
        set { this.ViewState["CanChooseBaseline"] = value; }
    }

    /// <summary>
    /// A plain auto-property, so it is not stored in ViewState and must be assigned on each request
    /// that reads it.
    /// </summary>
    public ProjectValue ProjectValue
    {
        get;
        set;
    }

    protected OutputIntervalGroup OutputIntervalGroup
    {
        get
        {
            // Uses the same loader key as the update pages, so this is the group object those
            // pages edit.
            return DataCache.GetCachedObject(OutputIntervalDataLoaders.OutputIntervalGroup, true);
        }
    }
    #endregion

    #region Methods
    public override void PreValidate()
    {
        base.PreValidate();

        // Both offset checks apply only to non-baseline intervals, because a baseline interval has
        // an offset of 0.
        this.TimeUnitsFromBaselineNotZero.Enabled =
            this.TimeUnitsFromBaselineGreaterThanZero.Enabled = !this.IsBaseline.Checked;

        // This turns off HideableRequiredInput non-rfv attributes
        var requiredFieldValidators = this.FindAllChildren<RequiredFieldValidator>().ToArray();
        // These validators stay disabled until OnPreRender enables them again, so they take no
        // part in validation on this request.
        foreach (RequiredFieldValidator requiredFieldValidator in requiredFieldValidators)
        {
            requiredFieldValidator.Enabled = false;
        }
    }

    public override void Save()
    {
        var interval = this.Entity;

        interval.IntervalName = this.IntervalName.Text;
        interval.IsBaseline = this.IsBaseline.Checked;

        // For a baseline interval the offset text boxes are ignored, and the early return skips
        // reading them. For example, "12" in TimeUnitsFromBaseline still saves as 0 with Days.
        if (this.IsBaseline.Checked == true)
        {
            interval.TimeUnitsFromBaseline = 0;
            interval.FromBaselineTimeUnit = IntervalTimeUnit.Days.ToString();
            interval.MaxTimeUnitsBeforeInterval = 0;
            interval.MaxTimeUnitsAfterInterval = 0;
            interval.MaxBeforeAfterTimeUnit = IntervalTimeUnit.Days.ToString();
            return;
        }

        interval.TimeUnitsFromBaseline = TypeConvert.ChangeType<int>(this.TimeUnitsFromBaseline.Text, 0);
        interval.FromBaselineTimeUnit = this.FromBaselineTimeUnit.SelectedValue;

        interval.MaxTimeUnitsBeforeInterval = TypeConvert.ChangeType<int>(this.MaxTimeUnitsBeforeInterval.Text, 0);
        // MaxTimeUnitsAfterInterval is converted without the 0 argument that the two conversions
        // above pass.
        interval.MaxTimeUnitsAfterInterval = TypeConvert.ChangeType<int>(this.MaxTimeUnitsAfterInterval.Text);
        interval.MaxBeforeAfterTimeUnit = this.BeforeAfterTimeUnit.SelectedValue;
    }

    public override bool Validate()
    {
        // The check uses a throwaway interval, so a failed validation leaves Entity unchanged. The
        // id is copied so that the group can tell which interval is being edited.
        OutputInterval tempInterval = new OutputInterval();
        tempInterval.OutputIntervalId = this.Entity.OutputIntervalId;
        tempInterval.IsBaseline = this.IsBaseline.Checked;
        // For baseline intervals the numeric fields become 0, but the two unit values are still
        // read from the dropdowns, while Save forces Days.
        tempInterval.TimeUnitsFromBaseline = tempInterval.IsBaseline ?
                                                0 : TypeConvert.ChangeType<int>(this.TimeUnitsFromBaseline.Text, 0);
        tempInterval.FromBaselineTimeUnit = this.FromBaselineTimeUnit.SelectedValue;
        tempInterval.MaxTimeUnitsBeforeInterval = tempInterval.IsBaseline ?
                                        0 : TypeConvert.ChangeType<int>(this.MaxTimeUnitsBeforeInterval.Text, 0);
        tempInterval.MaxTimeUnitsAfterInterval = tempInterval.IsBaseline ?
                                        0 : TypeConvert.ChangeType<int>(this.MaxTimeUnitsAfterInterval.Text);
        tempInterval.MaxBeforeAfterTimeUnit = this.BeforeAfterTimeUnit.SelectedValue;
        tempInterval.AlignValues();

        // A non-empty result is the name of the overlapping interval, and null or empty means
        // there is no conflict.
        string conflictIntervalName = this.OutputIntervalGroup.DoesIntervalOverlap(tempInterval);
        if (!string.IsNullOrEmpty(conflictIntervalName))
        {
            // The overlap failure is added under the "IntervalOverlaps" key with the conflicting
            // name as its argument. Returning here skips base.Validate, so field errors are not
            // reported in the same pass.
            Page.Validators.Add(new FailedValidation("IntervalOverlaps", new object[] { conflictIntervalName }));
            return false;
        }

        return base.Validate();
    }

    protected override void OnPreRender(EventArgs e)
    {
        // This turns back on HideableRequiredInput non-rfv attributes
        var requiredFieldValidators = this.FindAllChildren<RequiredFieldValidator>().ToArray();
        // Re-enables the validators that PreValidate disabled, before the base pre-render runs.
        foreach (RequiredFieldValidator requiredFieldValidator in requiredFieldValidators)
        {
            requiredFieldValidator.Enabled = true;
        }
        base.OnPreRender(e);
    }
    #endregion
}
