/*
 * Edits an interval's core attributes. Save copies the checkboxes, text boxes, drop-downs and
 * editor onto the inherited Entity. PreValidate switches on the two compare validators only for a
 * fixed, non-baseline interval and switches off every required-field validator. Validate runs an
 * overlap check for fixed intervals before falling back to the base validation. OnPreRender
 * switches the required-field validators back on, so they are off while validation runs but
 * enabled when the page is rendered.
 */
#pragma warning disable 1591

/// <summary>
/// Intervals_Controls_Attributes
/// </summary>
public class Intervals_Controls_Attributes : global::CymeVik.Web.UI.Core.UserControls.UpdateEntityUserControl<global::CymeVik.Business.IntervalsNS.Interval> {

    protected global::CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox IntervalName;

    protected global::System.Web.UI.WebControls.CheckBox IsBaseline;

    protected global::System.Web.UI.WebControls.CheckBox IsIntervalFixed;

    protected global::CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop IntervalType;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox TimeUnitsFromBaseline;

    protected global::CymeVik.Web.UI.Controls.Validators.ResourceCompareValidator TimeUnitsFromBaselineNotZero;

    protected global::CymeVik.Web.UI.Controls.Validators.ResourceCompareValidator TimeUnitsFromBaselineGreaterThanZero;

    protected global::CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop FromBaselineTimeUnit;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox MaxTimeUnitsBeforeInterval;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox MaxTimeUnitsAfterInterval;

    protected global::CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop BeforeAfterTimeUnit;

    protected global::System.Web.UI.WebControls.CheckBox AllowSubjectsToCreate;

    protected global::System.Web.UI.WebControls.CheckBox IncludeInFollowupSchedule;

    protected global::CymeVik.Web.UI.Controls.Input.Editor SubjectDataEntryInstructionTemplate;

    /// <summary>
    /// Profile property.
    /// </summary>
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    /// <summary>
    /// ApplicationInstance property.
    /// </summary>
    protected new global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// Kept in ViewState so the value survives postbacks. It must be assigned before it is read on
    /// a request whose ViewState lacks the key, because casting a missing entry to bool throws.
    /// </summary>
    public bool CanChooseBaseline {
        get {
            return (bool)this.ViewState["CanChooseBaseline"];
        }
        set {
            this.ViewState["CanChooseBaseline"] = value;
        }
    }

    public global::CymeVik.Core.Value.ProjectValue2 ProjectValue {
        get;
        set;
    }

    public override void Save() {
        global::CymeVik.Business.IntervalsNS.Interval interval = base.Entity;
        interval.AllowSubjectsToCreate = AllowSubjectsToCreate.Checked;
        interval.IntervalName = IntervalName.Text;
        interval.IsIntervalFixed = IsIntervalFixed.Checked;
        interval.IsBaseline = IsBaseline.Checked;
        interval.IncludeInFollowupSchedule = IncludeInFollowupSchedule.Checked;
        // For a baseline interval the offset and before-window text boxes are ignored. The offset
        // is forced to 0, the unit to the "Days" entry and the before-window to 0.
        if (IsBaseline.Checked) {
            interval.TimeUnitsFromBaseline = 0;
            global::System.Collections.Generic.IDictionary<string, string> timeUnits = global::CymeVik.Common.Core.Applications.ApplicationContext.ResourceProvider.GetList<string>(global::CymeVik.Common.Core.Applications.ResourceType.List, "IntervalTimeUnit");
            // The unit value is looked up from the "IntervalTimeUnit" resource list, so that list
            // must contain a "Days" key or the indexer throws.
            interval.FromBaselineTimeUnit = timeUnits["Days"];
            interval.MaxTimeUnitsBeforeInterval = 0;
        } else {
            // Converted with 0 passed as the fallback argument.
            interval.TimeUnitsFromBaseline = global::CymeVik.Common.Core.TypeConvert.ChangeType<int>(TimeUnitsFromBaseline.Text, 0);
            interval.FromBaselineTimeUnit = FromBaselineTimeUnit.SelectedValue;
            interval.MaxTimeUnitsBeforeInterval = global::CymeVik.Common.Core.TypeConvert.ChangeType<int>(MaxTimeUnitsBeforeInterval.Text, 0);
        }
        // Unlike the other numeric fields, this one is converted with no fallback argument, and it
        // is applied in both branches.
        interval.MaxTimeUnitsAfterInterval = global::CymeVik.Common.Core.TypeConvert.ChangeType<int>(MaxTimeUnitsAfterInterval.Text);
        interval.MaxBeforeAfterTimeUnit = BeforeAfterTimeUnit.SelectedValue;
        interval.SubjectDataEntryInstructionTemplate = SubjectDataEntryInstructionTemplate.Content;
        // A fixed interval derives its usage type from the sign of the offset and ignores the
        // IntervalType drop-down. For example, -7 gives PreBaseline, while 0 (always the case for
        // a baseline) or 14 gives PostBaseline.
        if (IsIntervalFixed.Checked) {
            interval.IntervalUsageType = interval.TimeUnitsFromBaseline < 0
                ? global::CymeVik.Common.Core.Enums.IntervalUsageType.PreBaseline
                : global::CymeVik.Common.Core.Enums.IntervalUsageType.PostBaseline;
            return;
        }
        // A non-fixed interval takes its usage type from the drop-down value, converted to the
        // enum.
        interval.IntervalUsageType = global::CymeVik.Common.Core.TypeConvert.ChangeType<global::CymeVik.Common.Core.Enums.IntervalUsageType>(IntervalType.SelectedValue);
    }

    public override void PreValidate() {
        base.PreValidate();
        // Both offset checks apply only to a fixed interval that is not the baseline. For a
        // baseline, Save overwrites the offset with 0 anyway.
        TimeUnitsFromBaselineNotZero.Enabled = !IsBaseline.Checked && IsIntervalFixed.Checked;
        TimeUnitsFromBaselineGreaterThanZero.Enabled = !IsBaseline.Checked && IsIntervalFixed.Checked;
        // Every RequiredFieldValidator anywhere under this control is disabled for this validation
        // pass. OnPreRender re-enables them.
        global::System.Collections.Generic.IList<global::System.Web.UI.WebControls.RequiredFieldValidator> requiredValidators = global::CymeVik.Web.UI.Utils.ControlUtils.FindAllChildren<global::System.Web.UI.WebControls.RequiredFieldValidator>(this);
        foreach (global::System.Web.UI.WebControls.RequiredFieldValidator validator in requiredValidators) {
            validator.Enabled = false;
        }
    }

    public override bool Validate() {
        bool isFixed = IsIntervalFixed.Checked;
        // Inputs are read as Save reads them in its non-baseline branch, so the overlap check sees
        // the typed offset even when Baseline is checked.
        int timeUnitsFromBaseline = global::CymeVik.Common.Core.TypeConvert.ChangeType<int>(TimeUnitsFromBaseline.Text, 0);
        string fromBaselineTimeUnit = FromBaselineTimeUnit.SelectedValue;
        int maxBefore = global::CymeVik.Common.Core.TypeConvert.ChangeType<int>(MaxTimeUnitsBeforeInterval.Text, 0);
        int maxAfter = global::CymeVik.Common.Core.TypeConvert.ChangeType<int>(MaxTimeUnitsAfterInterval.Text);
        string beforeAfterTimeUnit = BeforeAfterTimeUnit.SelectedValue;
        string overlappingInterval = null;
        // Only fixed intervals are checked for overlap. For others, overlappingInterval stays null
        // and control goes straight to base.Validate.
        if (isFixed) {
            int projectId = base.Entity.ProjectId.Value;
            overlappingInterval = global::CymeVik.Business.IntervalsNS.IntervalManager.DoesIntervalOverlap(projectId, base.Entity.IntervalId, timeUnitsFromBaseline, fromBaselineTimeUnit, maxBefore, maxAfter, beforeAfterTimeUnit);
        }
        // A non-empty result is treated as an overlap, and the string is passed as the argument of
        // the "IntervalOverlaps" message.
        if (!string.IsNullOrEmpty(overlappingInterval)) {
            // A failed entry is added to the page's validators so the message shows in the
            // summary. Returning false here skips base.Validate.
            this.Page.Validators.Add(new global::CymeVik.Web.UI.Controls.Validators.FailedValidation("IntervalOverlaps", new object[] { overlappingInterval }));
            return false;
        }
        return base.Validate();
    }

    protected override void OnPreRender(global::System.EventArgs e) {
        global::System.Collections.Generic.IList<global::System.Web.UI.WebControls.RequiredFieldValidator> requiredValidators = global::CymeVik.Web.UI.Utils.ControlUtils.FindAllChildren<global::System.Web.UI.WebControls.RequiredFieldValidator>(this);
        foreach (global::System.Web.UI.WebControls.RequiredFieldValidator validator in requiredValidators) {
            validator.Enabled = true;
        }
        // The validators are re-enabled before the base pre-render runs, so they are active when
        // the control renders.
        base.OnPreRender(e);
    }
}

#pragma warning restore 1591
