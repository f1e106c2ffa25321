/*
 * Drives a subject's follow-up schedule over the subject's interval encounters. It decides which
 * past and current follow-up encounters to list, which non-fixed intervals the subject may start,
 * and which other non-fixed intervals already have encounters. The two interval lists are built
 * once per DataCache under fixed keys, with one id/name entity per interval. Clicking a
 * new-encounter button creates and saves an encounter for the chosen interval, then redirects to
 * the subject home for it.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Business.IntervalsNS;
using System.Collections.Generic;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Core.UserControls;
using System.Linq;

public partial class SubjectHome_Controls_FollowUpSchedule : EntityUserControl<IntervalEncounterCollection>
{
    protected ListView ActionsListView;
    protected IntervalEncounterListView FollowUpSchedule;
    protected PlaceHolder itemPlaceHolder;
    protected SecureLinkButton IntervalLinkButton;
    protected ListView NonFixedEncountersListView;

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
            // The list is built on first read and stored under this key, so later reads from the
            // same cache return the stored list without recomputing it.
            if (!DataCache.Contains("CreatableNonFixedIntervals"))
            {
                var intervalType = Entity.IntervalUsageType;
                // Only intervals that are not fixed, that allow subjects to create them, and that
                // share the collection's usage type are offered.
                var intervals = Entity.IntervalEncounterList
                        .Where(i => !i.IsIntervalFixed && i.AllowSubjectsToCreate && i.IntervalUsageType == intervalType);
                var list = CreateListOfUniqueIntervals(intervals); 
                DataCache.AddCachedObject("CreatableNonFixedIntervals", list);
            }
            return DataCache.GetCachedObject<List<IEntity>>("CreatableNonFixedIntervals");
        }
    }

    protected List<IntervalEncounter> CurrentAndPastFollowUpIntervals
    {
        get
        {
            // With form history allowed, the subject sees every current and prior interval;
            // otherwise only follow-up encounters that are due or have occurred and are still
            // within their due range.
            if (Project.AllowSubjectsAccessToFormHistory)
            {
                return Entity.CurrentAndPriorIntervals;
            }
            return Entity.FollowUpEncounters.Where(i => (i.SubjectIntervalStatus == SubjectIntervalStatus.EncounterDue || i.SubjectIntervalStatus == SubjectIntervalStatus.EncounterOccurred) && i.IsInDueRange).ToList();
        }
    }

    protected List<IEntity> NonFollowUpScheduleIntervalsThatHaveEncounters
    {
        get
        {
            if (!DataCache.Contains("NonFollowUpScheduleIntervals"))
            {
                var encounterList = Entity.IntervalEncounterList;
                var encounters = encounterList
                        .Where(i => !i.IsIntervalFixed && !i.IncludeInFollowupSchedule && i.HasEncounter);
                // Without form history access, encounters outside their due range are dropped as
                // well.
                if (!Project.AllowSubjectsAccessToFormHistory)
                {
                    encounters  = encounters
                         .Where(i => i.IsInDueRange);
                }
                var list = CreateListOfUniqueIntervals(encounters);
                DataCache.AddCachedObject("NonFollowUpScheduleIntervals", list);
            }
            return DataCache.GetCachedObject<List<IEntity>>("NonFollowUpScheduleIntervals");
        }
    }

    /// <summary>
    /// Keeps the first encounter per IntervalId in input order; for example, encounters for
    /// intervals 5, 7, 5 give two entities, 5 then 7.
    /// </summary>
    private static List<IEntity> CreateListOfUniqueIntervals(IEnumerable<IntervalEncounter> encounters)
    {
        var list = new List<IEntity>();
        var intervalIds = new HashSet<int>();
        foreach (var i in encounters)
        {
            if (!intervalIds.Contains(i.IntervalId))
            {
                var e = new EntityImpl(i.IntervalId, i.IntervalName);
                list.Add(e);
                intervalIds.Add(e.EntityId);

            }
        }
        return list;
    }

    protected void NewEncounter_Click(object sender, EventArgs e)
    {
        var button = (PageButton)sender;
        var dataItem = (ListViewDataItem)button.NamingContainer;
        // The clicked row's data key in ActionsListView is the interval id.
        var intervalId = ControlUtils.GetDataKey<int>(ActionsListView, dataItem);
        var subjectId = SessionManager.AuthorizationContext.LoginResult.UsersSubjectId.Value;
        var encounter = new Encounter(UserId, intervalId, ProjectId.Value, subjectId, false);
        var holder = EncounterDataEntryManager.SelectDataForAdd(CustomerId, ProjectId.Value, null, intervalId, false);
        // The add-data holder takes the new encounter's DataSet before UpdateData saves the
        // encounter, and the redirect passes the encounter id only if it has a value after saving.
        holder.EncounterDataSet = encounter.DataSet;
        EncounterManager.UpdateData(encounter);
        PageLinks.SubjectHome.Index.IndexUrlCreator(ProjectId.Value,encounter.IntervalId, encounter.EncounterId.HasValue ? encounter.EncounterId.Value : (int?)null).Redirect();
    }
}
