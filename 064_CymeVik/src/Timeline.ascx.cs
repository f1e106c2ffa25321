using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Web.UI;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

/// <summary>
/// Visit timeline for one subject, deciding which intervals may open a new or existing encounter.
/// </summary>
public class Subjects_Controls_Timeline : EntityUserControl<DataCollectionSummary>
{
	protected IntervalEncounterListView ListView;
	protected PlaceHolder itemPlaceHolder;

	#region Public Properties

	public int SubjectId
	{
		get
		{
			// Unboxing throws if SubjectId was never set on this page.
			return (int) ViewState["SubjectId"];
		}
		set
		{
			ViewState["SubjectId"] = value;
		}
	}

	#endregion

	#region Public Methods

	public override void DataBind()
	{
		base.DataBind();

		ListView.DataSource = Entity.IntervalEncounterCollection.IntervalEncounterList;
		ListView.DataBind();
	}

	#endregion

	#region Event Handlers

	protected void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
	{
		// Key 0 is the interval id; key 1 is the encounter id, which is null when no encounter
		// exists yet.
		int intervalId = ListView.GetDataKey<int>(e.Item,0 );
		int? encounterId = ListView.GetDataKey<int?>(e.Item, 1);

		if (e.CommandName == "EditEncounter")
		{
			// A null encounter id opens the new-encounter page for the interval; otherwise the
			// existing encounter is updated.
			if (encounterId == null)
			{
				//Redirect to the new encounter page
				PageLinks.Encounters.New.UrlCreator(SubjectId, ContextManager.Current.CurrentProjectId.Value, intervalId).Redirect();
			}
			else
			{
				// Redirect to the update page
				PageLinks.Encounters.Update.UrlCreator(Project.ProjectId, encounterId.Value).Redirect();
			}
		}
	}

	#endregion

	#region Protected Methods

	/// <summary>
	/// An existing encounter can always be opened. A new one needs an allowed interval status, an
	/// allowed enrolment status and, for most intervals, an earlier encounter.
	/// </summary>
	protected bool CanCreateEncounter(IntervalEncounter encounter)
	{
		// If the encounter already exists, allow modification.  
		// This allows us to modify an interval if the encounter is currently in an allowed state (DUE,MISSED,NOT DUE,Deceased,Discontinued) 
		// and changes to a disallowed state (EXPIRED,FUTURE)
		if (encounter.HasEncounter)
		{
			return true;
		}

		// Interval status must be Encounter Due, Encounter Missed, Encounter Not Due, Deceased, or Discontinued.  
		if (!(encounter.SubjectIntervalStatus == SubjectIntervalStatus.EncounterDue || 
			  encounter.SubjectIntervalStatus == SubjectIntervalStatus.EncounterMissed || 
				encounter.SubjectIntervalStatus == SubjectIntervalStatus.EncounterNotDue || 
				encounter.SubjectIntervalStatus == SubjectIntervalStatus.Deceased || 
				encounter.SubjectIntervalStatus == SubjectIntervalStatus.Discontinued))
		{
			return false;
		}

		// Retrieve the collection of intervals (which knows about each intervals encounter)
		var summary = Entity;
		EnrollmentStatus enrollmentStatus = summary.IntervalEncounterCollection.EnrollmentStatus;


		// Any other enrolment status blocks new encounters.
		switch (enrollmentStatus)
		{
			case EnrollmentStatus.Active:
			case EnrollmentStatus.SystemDiscontinued:
			case EnrollmentStatus.Discontinued:
			case EnrollmentStatus.Completion:
				break;
			default:
				return false;
		}

		// Only in state Completion can we enter the end of study encounter
		if (enrollmentStatus == EnrollmentStatus.Completion)
		{
			// && binds tighter than ||, so this matches a baseline row, a fixed baseline interval,
			// or a non-fixed end-of-study interval.
			if (encounter.IsBaseline || encounter.IsIntervalFixed && encounter.IntervalUsageType == IntervalUsageType.Baseline || !encounter.IsIntervalFixed && encounter.IntervalUsageType == IntervalUsageType.EndOfStudy)
			{
				return true;
			}

			// If the baseline encounter has an encounter, it is ok to enable this encounter
			IntervalEncounter baselineEncounter = summary.IntervalEncounterCollection.BaselineEncounter;
			// In Completion, other intervals open only once the baseline encounter exists.
			return baselineEncounter != null && baselineEncounter.HasEncounter;
		}
			// Allow the first encounter to be entered if it isn't the end of study encounter.
		else if (encounter.IsFirstScreeningInterval || (!encounter.IsIntervalFixed && encounter.IntervalUsageType != IntervalUsageType.EndOfStudy))
		{				
			return true;
		}

		// Is there a fixed screening in the list & does it have an encounter
		IntervalEncounter screeningEncounter = summary.IntervalEncounterCollection.FirstScreeningEncounter;
		// Outside Completion, a remaining interval opens only if it is baseline and the first
		// screening encounter exists.
		return screeningEncounter != null && screeningEncounter.HasEncounter && encounter.IntervalUsageType == IntervalUsageType.Baseline;
	}

	#endregion
}
