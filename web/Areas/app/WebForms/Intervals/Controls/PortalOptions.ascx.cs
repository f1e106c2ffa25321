/*
 * Edits how subjects reach an interval through the portal: create, edit and view rules with their
 * hour or day limits, anonymous data entry, due notifications, inclusion in the follow-up schedule
 * and an instruction template. Page_Load gives non-fixed intervals a default create rule. On first
 * load it also turns notifications off when that rule is Specify or unset. DataBind enables the
 * Always create option only for fixed non-baseline intervals. Save writes the inputs back, some of
 * them only when the interval has subject data entry groups.
 */
using System;
using System.Globalization;
using System.Web.UI.WebControls;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;

public partial class Intervals_Controls_PortalOptions : UpdateEntityUserControl<CymeVik.Business.IntervalsNS.Interval>
{
	#region Controls

	protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
	protected System.Web.UI.WebControls.CheckBox IncludeInFollowupSchedule;
	protected CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList EncounterViewRule;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox EncounterViewHours;
	protected System.Web.UI.HtmlControls.HtmlGenericControl ADF;
	protected CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList EncounterCreateRule;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox EncounterCreateDays;
	protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox IsForAnonymousDataEntry;
	protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox SendEncounterDueNotification;
	protected CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList EncounterEditRule;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox EncounterEditHours;
	protected CymeVik.Web.UI.Controls.Input.Editor InstructionTemplate;
	#endregion

	#region Load/Save
	private void Page_Load( object sender, EventArgs e )
	{
		var entity = Entity;
		#region Make sure EncounterSubjectCreateRule defaults to SubjectEncounterRule.Specify
		// This runs on every request, postbacks included, so a non-fixed interval always has a
		// create rule before Save.
		if (entity.IntervalType != IntervalType.Fixed)
		{
			if (!entity.EncounterSubjectCreateRule.HasValue)
			{
				entity.EncounterSubjectCreateRule = SubjectEncounterRule.Specify;
			}
		}
		#endregion Make sure EncounterSubjectCreateType defaults to SubjectEncounterType.Specify


		// Only on first load, so a box the user checks on a postback is kept; the entity flag is
		// cleared together with the checkbox.
		if (!IsPostBack)
		{
			// If EncounterSubjectCreateRule is not set or is Specify, make sure SendEncounterDueNotification is unchecked
			if (!entity.EncounterSubjectCreateRule.HasValue || entity.EncounterSubjectCreateRule.Value == SubjectEncounterRule.Specify)
			{
				SendEncounterDueNotification.Checked = false;
				entity.SendEncounterDueNotifications = false;
			}
		}
	}

	/// <summary>
	/// Shown only when the project allows anonymous data entry. In a screened project it applies to
	/// the first screening interval or to a new interval with a negative target; otherwise it
	/// applies only to the baseline interval.
	/// </summary>
	protected bool ShowAllowAnonymousDataEntry
	{
		get
		{
			var interval = Entity;
			ProjectValue projectValue = ProjectValueCache.GetValue( interval.ProjectId );
			if (!projectValue.AnonymousDataEntry)
			{
				return false;
			}
			if (projectValue.AreSubjectsScreened)
			{
				if (interval.IsFirstScreeningInterval)
				{
					return true;
				}
				else if (interval.IsInsert && interval.Target < 0)
				{
					return true;
				}
			}
			else
			{
				if (interval.IsBaseline)
				{
					return true;
				}
			}
			return false;
		}
	}

	public override void DataBind()
	{
		base.DataBind();
		// The rule lists are bound first so their items exist. FindByValue returns null if
		// Always is missing from the list.
		EncounterCreateRule.ForceDataBind();
		EncounterEditRule.ForceDataBind();
		EncounterViewRule.ForceDataBind();
		EncounterCreateRule.Items.FindByValue( ( (int) SubjectEncounterRule.Always ).ToString( CultureInfo.InvariantCulture ) ).Enabled = Entity.IntervalType == IntervalType.Fixed && !Entity.IsBaseline;
	}

	public override void Save()
	{
		var interval = Entity;
		var projectValue = ProjectValueCache.GetValue( interval.ProjectId );
		interval.SubjectDataEntryInstructionTemplate = InstructionTemplate.Content;
		// Saved as true only when the project still allows anonymous data entry, even if the box
		// is checked.
		interval.ForAnonymousDataEntry = projectValue.AnonymousDataEntry && IsForAnonymousDataEntry.Checked;
		interval.IncludeInFollowupSchedule = IncludeInFollowupSchedule.Checked;
		interval.SendEncounterDueNotifications = SendEncounterDueNotification.Checked;

		// The create and edit rules are saved only when the interval has variable groups for
		// subject data entry. The create rule is saved for fixed intervals only. The view rule is always
		// saved.
		if (interval.IntervalVariableGroupSet.HasAnyVariableGroupsForSubjectDataEntry)
		{
			if (interval.IntervalType == IntervalType.Fixed)
			{
				interval.EncounterSubjectCreateRule = EncounterCreateRule.SelectedValue.ChangeType<SubjectEncounterRule?>();
				// Create days are written alongside the create rule and only for fixed intervals;
				// non-fixed intervals keep the rule set in Page_Load.
				interval.EncounterSubjectCreateDays = EncounterCreateDays.Text.ChangeType<int>();
			}
			interval.EncounterSubjectEditRule = EncounterEditRule.SelectedValue.ChangeType<SubjectEncounterRule?>();
			interval.EncounterSubjectEditHours = EncounterEditHours.Text.ChangeType<int>();
		}
		// The view rule converts to the non-nullable enum, unlike the create and edit rules.
		interval.EncounterSubjectViewRule = EncounterViewRule.SelectedValue.ChangeType<SubjectEncounterRule>();
		interval.EncounterSubjectViewHours = EncounterViewHours.Text.ChangeType<int>();
	}
	#endregion

}
