/*
 * Builds the subject's home page and decides which one of three child controls to show: a home
 * overview, an encounter overview, or a no-encounter-due notice. All data comes from the
 * DataCache, whose loader parameters are seeded by GetDataCacheParameters from the logged-in
 * subject and the query string. During pre-render the page chooses Home from the query string and
 * cached counts, then resolves the current encounter, which may write an interval id back into the
 * cache parameters. The FollowUpSchedule and Home data-source methods pass the same cached
 * interval encounter collection to bound controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;


public partial class SubjectHome_Default : EntityBasePage<Subject>
{
    protected PageButton HomeButton;
    protected PageButton ChangePasswordButton;
    protected PageButton AccountSettingsButton;
    protected UpdatePanel ActivatableControlPanel;
    protected SubjectHome_Controls_Home Home;
    protected SubjectHome_Controls_EncounterOverview EncounterOverview;
    protected SubjectHome_Controls_NoEncounterDue NoEncounterDue;

    public IntervalEncounterCollection IntervalEncounters
    {
        get
        {
            // The loader takes the enrollment status as an input, so it is copied from the loaded
            // subject into the parameters on every read, just before the lookup.
            DataCache.Parameters["enrollmentStatus"] = Entity.Enrollment.EnrollmentStatus;
            return DataCache.GetCachedObject<int, int, int, EnrollmentStatus, IntervalEncounterCollection>(SubjectsDataLoaders.IntervalEncounters);
        }
    }

    protected List<SubjectVariableGroupSummary> VariableGroupSummaries
    {
        get { return DataCache.GetCachedObject<int, int, int, List<SubjectVariableGroupSummary>>(SubjectsDataLoaders.ProjectVariableGroupSummary); }
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        Home.Visible = ShowHomeControl;

        var encounter = CurrentEncounter_GetData(); 

        // Exactly one control ends up visible: Home wins, otherwise EncounterOverview needs an
        // encounter that is viewable or creatable, and NoEncounterDue covers every other case.
        EncounterOverview.Visible = !Home.Visible && encounter != null && (encounter.Viewable || encounter.Creatable);
        NoEncounterDue.Visible = !Home.Visible && !EncounterOverview.Visible;
    }

    // Show the Home control if not looking at a given encounter,
    // AND there are variable groups to show or multiple current intervals.
    private bool ShowHomeControl
    {
        get
        {
            var intervalId = PageParameters.Get<int?>("IntervalId");
            var encounterId = PageParameters.Get<int?>("EncounterId");

            // Example: with neither id in the query, one current interval and two variable group
            // summaries, Home is shown; with one current interval and no summaries it is not.
            return intervalId == null && encounterId == null
                && ( VariableGroupSummaries.Count > 0 || IntervalEncounters.CurrentIntervals.Count > 1 );
        }
    }

    protected override IDictionary GetDataCacheParameters()
    {
        var parameters = ContextManager.Current.GetGlobalParameters();
        // Nullable.Value throws when the login carries no subject id, so this page needs a subject
        // login.
        parameters.Add("subjectId", SessionManager.AuthorizationContext.LoginResult.UsersSubjectId.Value);
        parameters.Add("includeUserInfo", false);
        parameters.Add("intervalId", PageParameters.Get<int?>("IntervalId"));
        parameters.Add("usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles);
        parameters.Add("excludeIfNotAllowedForSubject", true);

        return parameters;
    }

    /// <summary>
    /// An EncounterId in the query takes priority. Without one, a missing IntervalId falls back to
    /// the collection's current interval. Otherwise the first encounter of the given interval is
    /// used, or null if it has none. The first two paths store the found interval id under
    /// "intervalId" in the cache parameters.
    /// </summary>
    protected IntervalEncounter CurrentEncounter_GetData()
    {
        var encounterId = PageParameters.Get<int?>("EncounterId");
        if (encounterId != null)
        {
            var result = IntervalEncounters.GetIntervalEncounterByEncounterId(encounterId.Value);
            DataCache.Parameters["intervalId"] = result.IntervalId;
            return result;
        }

        var intervalId = PageParameters.Get<int?>("IntervalId");
        if (intervalId == null)
        {
            var result = IntervalEncounters.CurrentInterval;
            if (result != null)
            {
                DataCache.Parameters["intervalId"] = result.IntervalId;
            }

            return result;
        }

        var intervalEncounters = IntervalEncounters.GetIntervalEncounters(intervalId.Value);
        return intervalEncounters.Count == 0 ? null : intervalEncounters[0];
    }

    protected override Subject GetEntity()
    {
        return DataCache.GetCachedObject<int, ProjectRoles, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
    }

    #region Object data sources
    #region FollowUpSchedule

    protected IntervalEncounterCollection FollowUpSchedule_GetData()
    {
        return IntervalEncounters;
    }

    #endregion
    #region Home

    protected IntervalEncounterCollection Home_GetData()
    {
        return IntervalEncounters;
    }

    #endregion
    #endregion
}
