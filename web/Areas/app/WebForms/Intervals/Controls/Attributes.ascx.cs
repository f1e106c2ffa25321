/*
 * Edits an interval's core attributes: name, type, usage, active and baseline flags, target and
 * range with their time units, display order and colours. PreValidate switches off every
 * RequiredFieldValidator and enables the target check only for a non-baseline screening interval;
 * OnPreRender switches the required validators back on. Validate rejects a potentially dangerous
 * name. For non-baseline intervals it also rejects a negative target that the range after reaches
 * or passes, before deferring to the base validation. Save copies the inputs onto the entity.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utils;
using CheckBox = System.Web.UI.WebControls.CheckBox;
using TextBox = CymeVik.Web.UI.Controls.Input.Generic.TextBox;
using ValidationSummary = CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary;

public partial class Intervals_Controls_Attributes : UpdateEntityUserControl<Interval>
{
	#region ViewState Properties
	/// <summary>
	/// Stored in ViewState; reading it before any value has been set fails, because null cannot be
	/// unboxed to bool.
	/// </summary>
	public bool CanChooseBaseline
	{
		get { return (bool) ViewState[ "CanChooseBaseline" ]; }
		set { ViewState[ "CanChooseBaseline" ] = value; }
	}
	#endregion

	#region Controls

	protected ValidationSummary ValidationSummary;
	protected TextBox IntervalName;
	protected ResourceDrop IntervalType;
	protected ResourceDrop IntervalTypeWithCustomEntity;
	protected TextBox DisplayOrderText;
	protected CheckBox IsActive;
	protected CheckBox IsBaseline;
	protected ResourceDrop IntervalUsageType;
	protected TextBox Target;
	protected ResourceCompareValidator TargetGreaterThanZero;
	protected ResourceDrop TargetTimeUnit;
	protected TextBox RangeBefore;
	protected ResourceCompareValidator RangeBeforeNotNegative;
	protected TextBox RangeAfter;
	protected ResourceCompareValidator RangeAfterNotNegative;
	protected ResourceDrop RangeTimeUnit;
	protected CheckBox Closable;
	protected CheckBox TrackHistoryCheckBox;
	protected TextBox Background;
	protected TextBox Foreground;
	#endregion

	#region Load/Save

	public ProjectValue ProjectValue { get; set; }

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

		entity.IsActive = IsActive.Checked;
		entity.IsBaseline = IsBaseline.Checked;

		entity.IntervalName = IntervalName.Text;
		entity.Closable = Closable.Checked;
		entity.DisplayOrder = DisplayOrderText.Text.ChangeType<double>();
		// A new interval (id zero or below) left at display order 0 is given 9999; an existing
		// interval keeps 0.
		entity.DisplayOrder = entity.IntervalId <= 0 && entity.DisplayOrder == 0 ? 9999 : entity.DisplayOrder;
		entity.IntervalUsageType = IntervalUsageType.SelectedValue.ChangeType<IntervalUsageType>();

		var type = GetIntervalType();
		entity.IntervalType = type;
		entity.HistoryTrackingType = TrackHistoryCheckBox.Checked ? HistoryTrackingType.EffectiveDate : HistoryTrackingType.None;
		bool isScreening = entity.IntervalUsageType == CymeVik.Common.Core.Enums.IntervalUsageType.Screening;

		entity.RangeAfter = RangeAfter.Text.ChangeType<int>();
		entity.RangeBefore = RangeBefore.Text.ChangeType<int>( 0 );
		entity.RangeTimeUnit = RangeTimeUnit.SelectedValue.ChangeType<IntervalTimeUnit>();
		entity.Target = Target.Text.ChangeType<int>( 0 );
		entity.TargetTimeUnit = TargetTimeUnit.SelectedValue.ChangeType<IntervalTimeUnit>();

		entity.Background = Background.Text;
		entity.Foreground = Foreground.Text;
		// The Always create rule is kept only for a non-baseline screening interval. This
		// matches the option being enabled only in that case on the portal options.
		if (!isScreening || entity.IsBaseline)
		{
			if (base.Entity.EncounterSubjectCreateRule == SubjectEncounterRule.Always)
			{
				base.Entity.EncounterSubjectCreateRule = null;
			}
		}
	}

	private CymeVik.Common.Core.Enums.IntervalType GetIntervalType()
	{
		// Custom-entity projects take the type from the second drop-down. Both drop-downs hold the
		// enum's integer value, and int.Parse throws on an empty selection.
		return Project.UseCustomEntities ? ((CymeVik.Common.Core.Enums.IntervalType) int.Parse( IntervalTypeWithCustomEntity.SelectedValue )) : ((CymeVik.Common.Core.Enums.IntervalType) int.Parse( IntervalType.SelectedValue ));
	}

	/// <summary>
	/// 	Any Pre-Validation setup need to go into this.
	/// </summary>
	public override void PreValidate()
	{
		base.PreValidate();

		bool isScreening = IntervalUsageType.SelectedValue.ChangeType<CymeVik.Common.Core.Enums.IntervalUsageType>() == CymeVik.Common.Core.Enums.IntervalUsageType.Screening;
		// The greater-than-zero target check applies only to a non-baseline screening interval,
		// read here from the drop-down rather than the entity.
		TargetGreaterThanZero.Enabled = !IsBaseline.Checked && isScreening;

		// While disabled, these validators take no part in the validation that follows;
		// OnPreRender turns them back on before rendering.
		foreach (var validator in ControlUtils.FindAllChildren<RequiredFieldValidator>( this ))
		{
			validator.Enabled = false;
		}
	}
	#endregion

	#region Validation
	public override bool Validate()
	{
		if (CymeVik.Common.Core.Utils.HtmlUtils.IsDangerousString(IntervalName.Text))
		{
			Page.Validators.Add( new FailedValidation( "ValueForFieldPotentiallyDangerous", "Name" ) );
			return false;
		}

		// Baseline intervals skip the target and range comparison entirely.
		if (IsBaseline.Checked)
		{
			return base.Validate();
		}
		else
		{

			int target = Target.Text.ChangeType<int>( 0 );
			IntervalTimeUnit targetUnit = TargetTimeUnit.SelectedValue.ChangeType<IntervalTimeUnit>();
			int rangeAfter = RangeAfter.Text.ChangeType<int>();
			IntervalTimeUnit rangeAfterUnit = RangeTimeUnit.SelectedValue.ChangeType<IntervalTimeUnit>();

			int targetValueInDays = TimeUnitUtils.ConvertToDays( target, targetUnit );
			int rangeAfterValueInDays = TimeUnitUtils.ConvertToDays( rangeAfter, rangeAfterUnit );

			// Fails when a negative target lies within the range after. For example, a target of
			// -10 days with a range after of 10 days gives |-10| <= 10 and fails, while a range
			// after of 9 days passes. Targets of zero or above never fail here.
			if (targetValueInDays < 0 && Math.Abs( targetValueInDays ) <= rangeAfterValueInDays)
			{
				// The message shows the target's absolute value in its own unit, not the converted
				// day count.
				var failedValidation = new FailedValidation("ScreeningAfterRangeMustBeLessThan", Math.Abs(target), ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, targetUnit));
				// Skips adding a message whose text is already on the page, so repeated validation
				// does not list it twice.
				if (!HasFailedValidationValidator( failedValidation ))
				{
					Page.Validators.Add( failedValidation );
				}
				return false;
			}
			return base.Validate();
		}
	}

	/// <summary>
	/// Two failures count as the same when their ErrorMessage text matches; other validator types
	/// on the page are ignored.
	/// </summary>
	bool HasFailedValidationValidator( FailedValidation validator )
	{
		foreach (var item in Page.Validators)
		{
			var failedValidator = item as FailedValidation;
			if (failedValidator != null && failedValidator.ErrorMessage == validator.ErrorMessage)
			{
				return true;
			}
		}
		return false;
	}
	#endregion

	#region OnPreRender

	/// <summary>
	/// 	Any Pre-Render setup need to go into this.
	/// </summary>
	/// <param name = "e"></param>
	protected override void OnPreRender( EventArgs e )
	{
		foreach (var validator in ControlUtils.FindAllChildren<RequiredFieldValidator>( this ))
		{
			validator.Enabled = true;
		}

		base.OnPreRender( e );
	}
	#endregion
}
