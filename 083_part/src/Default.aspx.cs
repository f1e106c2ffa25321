/*
 * Shows a subject's home page with one of three controls: a summary control, an overview of one
 * interval encounter, or a notice that no encounter is due. Data comes from the page's data cache,
 * keyed by parameters built from the logged-in user's subject id and the IntervalId page
 * parameter. IntervalEncounters and CurrentEncounter_GetData also write enrollmentStatus and
 * intervalId into those cache parameters while loading. The choice of control is made in
 * OnPreRender.
 */
using System;
using System.Collections;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using SessionManager = CymeVik.Web.UI.Core.SessionManager;

public partial class SubjectHome_Default : EntityBasePage<Subject>
{
  public IntervalEncounterCollection IntervalEncounters
  {
    get
    {
      // The loaded subject's enrollment status becomes a loader parameter, so Entity is read
      // before the encounter collection on every access.
      DataCache.Parameters["enrollmentStatus"] = Entity.Enrollment.EnrollmentStatus;
      return DataCache.GetCachedObject<int, int, EnrollmentStatus, IntervalEncounterCollection>(SubjectsDataLoaders.IntervalEncounters);
    }
  }

  protected System.Collections.Generic.List<SubjectVariableGroupSummary> VariableGroupSummaries
  {
    get
    {
      return DataCache.GetCachedObject<int, int, int, System.Collections.Generic.List<SubjectVariableGroupSummary>>(SubjectsDataLoaders.ProjectVariableGroupSummary);
    }
  }

  protected override void OnPreRender(EventArgs e)
  {
    base.OnPreRender(e);
    Home.Visible = ShowHomeControl;
    // Home.Visible is tested first, so CurrentEncounter_GetData runs only when the home control is
    // hidden, and exactly one of the three controls ends up visible.
    EncounterOverview.Visible = !Home.Visible && CurrentEncounter_GetData() != null;
    NoEncounterDue.Visible = !Home.Visible && !EncounterOverview.Visible;
  }

  private bool ShowHomeControl
  {
    get
    {
      int? intervalId = PageParameters.Get<int?>("IntervalId");
      int? encounterId = PageParameters.Get<int?>("EncounterId");

      // An explicit interval or encounter in the request always skips the home control.
      if (intervalId != null || encounterId != null)
      {
        return false;
      }

      if (VariableGroupSummaries.Count > 0)
      {
        return true;
      }

      // Example: with no group summaries, two current intervals show the home control, while one
      // current interval falls through to the encounter overview or the no-encounter notice.
      return IntervalEncounters.CurrentIntervals.Count > 1;
    }
  }

  protected override IDictionary GetDataCacheParameters()
  {
    IDictionary parameters = ContextManager.Current.GetGlobalParameters();
    // Value throws InvalidOperationException when the login has no subject id, so this page
    // requires a subject login.
    parameters.Add("subjectId", SessionManager.AuthorizationContext.LoginResult.UsersSubjectId.Value);
    parameters.Add("includeUserInfo", false);
    parameters.Add("intervalId", PageParameters.Get<int?>("IntervalId"));
    parameters.Add("usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles);
    parameters.Add("excludeIfNotAllowedForSubject", true);
    return parameters;
  }

  protected IntervalEncounter CurrentEncounter_GetData()
  {
    int? encounterId = PageParameters.Get<int?>("EncounterId");

    if (encounterId != null)
    {
      IntervalEncounter intervalEncounter = IntervalEncounters.GetIntervalEncounterByEncounterId(encounterId.Value);

      // Points the cache's intervalId parameter at the encounter's own interval, replacing the
      // value taken from the IntervalId page parameter.
      DataCache.Parameters["intervalId"] = intervalEncounter.IntervalId;

      return intervalEncounter;
    }

    int? intervalId = PageParameters.Get<int?>("IntervalId");

    if (intervalId == null)
    {
      if (IntervalEncounters.CurrentInterval != null)
      {
        DataCache.Parameters["intervalId"] = IntervalEncounters.CurrentInterval.IntervalId;
      }

      // Null when the subject has no current interval; intervalId then stays as the absent page
      // parameter set it.
      return IntervalEncounters.CurrentInterval;
    }

    System.Collections.Generic.IList<IntervalEncounter> intervalEncounterList = IntervalEncounters.GetIntervalEncounters(intervalId.Value);
    // Only the first encounter of the requested interval is shown; an interval with no encounters
    // yields null, which leads to the no-encounter notice.
    return intervalEncounterList.Count == 0 ? null : intervalEncounterList[0];
  }

  protected override Subject GetEntity()
  {
    return DataCache.GetCachedObject<int, ProjectValue, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
  }

  /// <summary>
  /// The follow-up schedule and home controls are both fed the same cached collection.
  /// </summary>
  protected IntervalEncounterCollection FollowUpSchedule_GetData()
  {
    return IntervalEncounters;
  }

  protected IntervalEncounterCollection Home_GetData()
  {
    return IntervalEncounters;
  }
}
