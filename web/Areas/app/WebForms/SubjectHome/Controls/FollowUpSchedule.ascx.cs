/*
 * Prepares the interval lists for a subject's follow-up page from the interval-encounter
 * collection. It reports whether any fixed or scheduled intervals exist. It also lists the
 * non-fixed intervals of the collection's usage type that the subject may create, and the
 * unscheduled non-fixed intervals that already have viewable encounters. Both lists are reduced to
 * one entry per interval and cached in the DataCache under their own keys. NewEncounter_Click
 * creates and saves an encounter for the clicked interval, then redirects to the subject home for
 * that encounter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;


public class SubjectHome_Controls_FollowUpSchedule : EntityUserControl<IntervalEncounterCollection>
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
            // True if any entry is fixed, or is a non-fixed interval flagged for the follow-up
            // schedule.
            return Entity.IntervalEncounterList.Any(i => (i.IntervalType == CymeVik.Common.Core.Enums.IntervalType.Fixed) || i.IncludeInFollowupSchedule);
        }
    }

    protected List<IEntity> CreatableNonFixedIntervals
    {
        get
        {
            // Computed once per data cache, then read back by key.
            if (!DataCache.Contains("CreatableNonFixedIntervals"))
            {
                // Only intervals with the same usage type as the collection itself are offered for
                // creation.
                var intervalType = Entity.IntervalUsageType;
                var intervals =
                    (from i in Entity.IntervalEncounterList
                     where !(i.IntervalType == CymeVik.Common.Core.Enums.IntervalType.Fixed) && i.IntervalUsageType == intervalType && i.SubjectCreatable
                     select i);

                // The collection can hold several encounters for one interval, so entries are
                // reduced to unique interval ids.
                var list = CreateListOfUniqueIntervals(intervals);
                DataCache.AddCachedObject("CreatableNonFixedIntervals", list);
            }

            return DataCache.GetCachedObject<List<IEntity>>("CreatableNonFixedIntervals");
        }
    }

    protected List<IEntity> NonFollowUpScheduleIntervalsThatHaveEncounters
    {
        get
        {
            if (!DataCache.Contains("NonFollowUpScheduleIntervals"))
            {
                var intervalEncounter = Entity.IntervalEncounterList;

                // Non-fixed intervals outside the schedule appear here only once an encounter
                // exists and the subject may view them.
                var intervals =
                    (from i in intervalEncounter
                     where !(i.IntervalType == CymeVik.Common.Core.Enums.IntervalType.Fixed) 
                     && !i.IncludeInFollowupSchedule && i.HasEncounter &&
                           i.SubjectViewable
                     select i);

                var list = CreateListOfUniqueIntervals(intervals);
                DataCache.AddCachedObject("NonFollowUpScheduleIntervals", list);
            }

            return DataCache.GetCachedObject<List<IEntity>>("NonFollowUpScheduleIntervals");
        }
    }

    /// <summary>
    /// Keeps the first entry per interval and preserves input order. For example, rows (5,"Visit"),
    /// (5,"Visit"), (7,"Call") give [5 Visit, 7 Call].
    /// </summary>
    private static List<IEntity> CreateListOfUniqueIntervals(IEnumerable<IntervalEncounter> encounters)
    {
        var list = new List<IEntity>();
        var set = new HashSet<int>();

        //we have multiple encounters for an interval, but it only shows once per interval here
        foreach (var row in encounters) 
        {
            if (!set.Contains(row.IntervalId))
            {
                IEntity ie = new EntityImpl(row.IntervalId, row.IntervalName);
                list.Add(ie);
                set.Add(ie.EntityId);
            }
        }
        return list;
    }

    protected void NewEncounter_Click(object sender, EventArgs e)
    {
        var button = (PageButton) sender;
        var itemRow = (ListViewDataItem) button.NamingContainer;
        // The clicked button's naming container must be the ListView item, whose data key holds
        // the interval id.
        var intervalId = ControlUtils.GetDataKey<int>(ActionsListView, itemRow);

        // The cast from the nullable subject id throws if the principal is not a subject.
        var subjectId = (int)CymeVik.Web.UI.Security.CymeVikPrincipal.Current.SecurityContext.SubjectId;
        var encounter = new Encounter(intervalId, (int)ProjectId, subjectId, false);
        var holder = EncounterDataEntryManager.SelectDataForAdd(CustomerId, (int)ProjectId, subjectId, intervalId, false);
        holder.EncounterDataSet = encounter.DataSet;
        
        // The save runs before the redirect, which reads encounter.EncounterId.
        EncounterManager.UpdateData(UserId, encounter);

        // Redirect ends the current request's processing after this point.
        PageLinks.SubjectHome.Index.IndexUrlCreator((int)ProjectId, encounter.IntervalId, encounter.EncounterId).Redirect();
    }
}
