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
	/// An existing encounter can always be opened. A new one follows the interval rules of the
	/// built data entry for the subject's enrolment status.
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

		return IntervalEncounterCollectionHelper.CanCreateEncounter(Entity.IntervalEncounterCollection.EnrollmentStatus, encounter);
	}

	#endregion
}
