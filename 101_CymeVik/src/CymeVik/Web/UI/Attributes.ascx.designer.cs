namespace CymeVik.Web.UI
{

    public partial class Intervals_Controls_Attributes
    {

        protected global::CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;

        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox IntervalName;

        protected global::System.Web.UI.WebControls.CheckBox IsActive;

        protected global::System.Web.UI.WebControls.CheckBox IsBaseline;

        protected global::System.Web.UI.WebControls.CheckBox IsIntervalFixed;

        protected global::CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop IntervalType;

        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox TimeUnitsFromBaseline;

        protected global::CymeVik.Web.UI.Controls.Validators.ResourceCompareValidator TimeUnitsFromBaselineNotZero;

        protected global::CymeVik.Web.UI.Controls.Validators.ResourceCompareValidator TimeUnitsFromBaselineGreaterThanZero;

        protected global::CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop FromBaselineTimeUnit;

        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox MaxTimeUnitsBeforeInterval;

        protected global::CymeVik.Web.UI.Controls.Validators.ResourceCompareValidator BeforeTargetRangeNotNegative;

        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox MaxTimeUnitsAfterInterval;

        protected global::CymeVik.Web.UI.Controls.Validators.ResourceCompareValidator AfterTargetRangeNotNegative;

        protected global::CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop BeforeAfterTimeUnit;

        protected global::System.Web.UI.WebControls.CheckBox AllowSubjectsToCreate;

        protected global::System.Web.UI.WebControls.CheckBox IncludeInFollowupSchedule;

        protected global::CymeVik.Web.UI.Controls.Input.Editor SubjectDataEntryInstructionTemplate;

    }

}
