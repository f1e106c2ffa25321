/*
 * Serves the subject home page and shows one of three controls: the multi-interval Home summary,
 * the EncounterOverview for one encounter, or NoEncounterDue. GetDataCacheParameters seeds the
 * cache with the signed-in subject, the IntervalId page parameter and the user's project roles.
 * The subject entity, its interval encounters and the variable group summaries are then loaded
 * through that cache. The choice of control is made in OnPreRender.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Business.IntervalsNS;
using System.Collections.Generic;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Core.Value;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Common.Core.Security;

public partial class SubjectHome_Default :  EntityBasePage<Subject>
{
    protected UpdatePanel ActivatableControlPanel;
    protected SubjectHome_Controls_Home Home;
    protected SubjectHome_Controls_EncounterOverview EncounterOverview;
    protected SubjectHome_Controls_NoEncounterDue NoEncounterDue;

    public IntervalEncounterCollection IntervalEncounters
    {
        get
        {
            // Enrollment status is written into the cache parameters on every read, before the
            // load that uses it, so Entity must load first.
            DataCache.Parameters["enrollmentStatus"] = Entity.Enrollment.EnrollmentStatus;
            return DataCache.GetCachedObject<int, int, int, EnrollmentStatus, IntervalEncounterCollection>(SubjectsDataLoaders.IntervalEncounters);
        }
    }

    protected List<SubjectVariableGroupSummary> VariableGroupSummaries
    {
        get
        {
            return DataCache.GetCachedObject<int, int, int, List<SubjectVariableGroupSummary>>(SubjectsDataLoaders.ProjectVariableGroupSummary);
        }
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        // Only one control is shown: Home first, then EncounterOverview if an encounter resolves,
        // else NoEncounterDue; the && short-circuit keeps CurrentEncounter_GetData from running
        // while Home is shown.
        Home.Visible = ShowHomeControl;

        EncounterOverview.Visible = !Home.Visible && CurrentEncounter_GetData() != null;
        NoEncounterDue.Visible = !Home.Visible && !EncounterOverview.Visible;
    }

    private bool ShowHomeControl
    {
        get
        {
            int? intervalId = PageParameters.Get<int?>("IntervalId");
            int? encounterId = PageParameters.Get<int?>("EncounterId");
            // An IntervalId or EncounterId in the URL forces the single-encounter path. Without
            // them, Home shows when variable group summaries exist or more than one interval is
            // current; for example, no summaries and one current interval leave Home hidden.
            if (intervalId.HasValue || encounterId.HasValue)
                return false;
            else if (VariableGroupSummaries.Count > 0)
                return true;
            else
                return IntervalEncounters.CurrentIntervals.Count > 1;                
        }
    }

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary dictionary = ContextManager.Current.GetGlobalParameters();
        // Reading Value throws when the security context carries no subject id.
        dictionary.Add("subjectId", CymeVikPrincipal.Current.SecurityContext.SubjectId.Value);
        dictionary.Add("includeUserInfo", false);
        dictionary.Add("intervalId", PageParameters.Get<int?>("IntervalId"));
        dictionary.Add("usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles);
        dictionary.Add("excludeIfNotAllowedForSubject", true);
        return dictionary;
    }

    protected IntervalEncounter CurrentEncounter_GetData()
    {
         // The encounter is resolved in this order: by EncounterId; else the collection's current
         // interval when no IntervalId is given; else the first encounter of the given interval,
         // or null when that interval has none.
         int? encounterId = PageParameters.Get<int?>("EncounterId");
         if (encounterId.HasValue)
         {
             var encounter = IntervalEncounters.GetIntervalEncounterByEncounterId(encounterId.Value);
             // The intervalId cache parameter, first seeded from the page parameter, is
             // overwritten with the resolved interval, so later cache loads that read it follow
             // this encounter.
             DataCache.Parameters["intervalId"] = encounter.IntervalId;
             return encounter;
         }
         else
         {
             int? intervalId = PageParameters.Get<int?>("IntervalId");
             if (!intervalId.HasValue)
             {
                 if (IntervalEncounters.CurrentInterval != null)
                 {
                     DataCache.Parameters["intervalId"] = IntervalEncounters.CurrentInterval.IntervalId;
                 }
                 return IntervalEncounters.CurrentInterval;
             }
             else
             {
                 var encounters= IntervalEncounters.GetIntervalEncounters(intervalId.Value);
                 if (encounters.Count == 0)
                 {
                     return null;
                 }
                 else
                 {
                    return encounters[0];
                 }

             }

         }

    }

    protected override Subject GetEntity()
    {
        return DataCache.GetCachedObject<int, IList<UserRoleAssignment>, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
    }

    protected IntervalEncounterCollection FollowUpSchedule_GetData()
    {
        return IntervalEncounters;
    }

    protected IntervalEncounterCollection Home_GetData()
    {
        return IntervalEncounters;
    }
}
