/*
 * Builds the data a subject's follow-up schedule view binds to from one
 * IntervalEncounterCollection: filtered interval lists, two of them reduced to one entry per
 * interval and kept in DataCache, and a click handler that starts a new encounter. The project's
 * AllowSubjectsAccessToFormHistory setting decides whether the current-and-past list and the
 * non-schedule list hold only in-due-range items or the fuller lists.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Customer;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Service;
using CymeVik.Core.Value;
using CymeVik.Services.Databases;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Grid;
using CymeVik.Web.UI.Controls.Panel;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Extensions.EntityCollection;
using CymeVik.Web.UI.Navigation;
using CymeVik.Common.Core.Extensions;
using CymeVik.Web.UI.Common;
using CymeVik.Web.UI.Utils;


public class SubjectHome_Controls_FollowUpSchedule : EntityUserControl<IntervalEncounterCollection>
{
	protected System.Web.UI.WebControls.ListView ActionsListView;
	protected IntervalEncounterListView FollowUpSchedule;
	protected System.Web.UI.WebControls.ListView NonFixedEncountersListView;

	protected bool HasFixedOrScheduledNonFixedIntervals
	{
		get
		{
			return Entity.IntervalEncounterList.Any(i => i.IsIntervalFixed || i.IncludeInFollowupSchedule);
		}
	}

	protected List<IEntity> CreatableNonFixedIntervals
	{
		get
		{
			// The list is computed once and stored under a fixed key, so later reads during the
			// cache's lifetime return the stored list and don't see changes made to Entity after
			// the first read.
			if (!DataCache.Contains("CreatableNonFixedIntervals"))
			{
				IntervalUsageType intervalType = Entity.IntervalUsageType;
				// Keeps intervals that are not fixed, that subjects may create, and whose usage
				// type matches the collection's own.
				IEnumerable<IntervalEncounter> encounters = Entity.IntervalEncounterList.Where(i => !i.IsIntervalFixed && i.AllowSubjectsToCreate && i.IntervalUsageType == intervalType);
				List<IEntity> entities = CreateListOfUniqueIntervals(encounters);
				DataCache.AddCachedObject("CreatableNonFixedIntervals", entities);
			}
			return DataCache.GetCachedObject<List<IEntity>>("CreatableNonFixedIntervals");
		}
	}

	protected List<IntervalEncounter> CurrentAndPastFollowUpIntervals
	{
		get
		{
			if (Project.AllowSubjectsAccessToFormHistory)
			{
				return Entity.CurrentAndPriorIntervals;
			}
			// Without history access, only encounters that are due or have occurred and are also
			// in their due range are listed.
			return Entity.FollowUpEncounters.Where(i => (i.SubjectIntervalStatus == SubjectIntervalStatus.EncounterDue || i.SubjectIntervalStatus == SubjectIntervalStatus.EncounterOccurred) && i.IsInDueRange).ToList();
			
		}
	}

	protected List<IEntity> NonFollowUpScheduleIntervalsThatHaveEncounters
	{
		get
		{
			if (!DataCache.Contains("NonFollowUpScheduleIntervals"))
			{
				IList<IntervalEncounter> iList = Entity.IntervalEncounterList;

				// Intervals outside the fixed schedule that already have an encounter.
				IEnumerable<IntervalEncounter> possibleEncounters = iList.Where(i => !i.IsIntervalFixed && !i.IncludeInFollowupSchedule && i.HasEncounter);
				if (!Project.AllowSubjectsAccessToFormHistory)
				{
							possibleEncounters = possibleEncounters.Where(i => i.IsInDueRange);
				}

				List<IEntity> entities = CreateListOfUniqueIntervals(possibleEncounters);
				DataCache.AddCachedObject("NonFollowUpScheduleIntervals", entities);
			}
			return DataCache.GetCachedObject<List<IEntity>>("NonFollowUpScheduleIntervals");
		}
	}


	/// <summary>
	/// Keeps the first encounter for each IntervalId, in input order; e.g. encounters for intervals
	/// 3, 3, 5 give two entities, 3 and 5, each named from its first encounter. Empty input gives
	/// an empty list.
	/// </summary>
	private static List<IEntity> CreateListOfUniqueIntervals(IEnumerable<IntervalEncounter> encounters)
	{
		List<IEntity> entities = new List<IEntity>();
		HashSet<int> ids = new HashSet<int>();
		foreach (IntervalEncounter intervalEncounter in encounters)
		{
			if (!ids.Contains(intervalEncounter.IntervalId))
			{
				IEntity entity = new EntityImpl(intervalEncounter.IntervalId, intervalEncounter.IntervalName);
				entities.Add(entity);
				ids.Add(entity.EntityId);
			}
		}
		return entities;
	}

	protected void NewEncounter_Click(object sender, EventArgs e)
	{
		PageButton button = ((PageButton)sender);
		ListViewDataItem item = (ListViewDataItem)button.NamingContainer;
		// The interval id is data key 0 of the ListView row that contains the clicked button.
		int intervalId = ControlUtils.GetDataKey<Int32>(ActionsListView, item, 0);
		Encounter encounter = new Encounter(UserId, intervalId, ProjectId.Value, SessionManager.AuthorizationContext.LoginResult.UsersSubjectId.Value, false);
		EncounterHolder encounterHolder = EncounterDataEntryManager.SelectDataForAdd(CustomerId, ProjectId.Value, intervalId, false);
		// The holder's data set is pointed at the new encounter's before UpdateData runs, and the
		// redirect passes the encounter's id, or null when that id is still null.
		encounterHolder.EncounterDataSet = encounter.DataSet;
		EncounterManager.UpdateData(encounter);
		PageLinks.SubjectHome.Index.IndexUrlCreator(ProjectId.Value, encounter.IntervalId.Value, encounter.EncounterId.IsNull ? (int?)null : encounter.EncounterId.Value).Redirect();
	}
}
