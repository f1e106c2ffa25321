/*
 * Lists the interval and encounter rows of a data collection summary and turns a row's
 * EditEncounter command into a redirect. It goes to the new-encounter page when the row has no
 * encounter and to the update page otherwise. CanCreateEncounter decides per row whether an
 * encounter may be created. It weighs interval status, enrollment status, fixed versus floating
 * intervals and whether a baseline or first screening encounter exists.
 */
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Misc;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Controls.ListViews;
using System.Web.UI.WebControls;

public partial class Subjects_Controls_Timeline : EntityUserControl<DataCollectionSummary>
{
    #region Properties

    public int SubjectId
    {
        set { ViewState["SubjectId"] = value; }
        // Held in ViewState so it survives postbacks. Reading it before it is set throws, because
        // unboxing null to int fails.
        get { return (int)ViewState["SubjectId"]; }
    }

    #endregion

    public override void DataBind()
    {
        base.DataBind();

        ListView.DataSource = Entity.IntervalEncounterCollection.IntervalEncounterList; ;
        ListView.DataBind();
    }

    #region Event Handling

    protected void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        // Data key 0 holds the interval id and key 1 the encounter id, which is null when none
        // exists yet.
        int IntervalId = ListView.GetDataKey<int>(e.Item, 0);
        int? EncounterId = ListView.GetDataKey<int?>(e.Item, 1);

        if (e.CommandName == "EditEncounter")
        {
            if (!EncounterId.HasValue)
            {
                PageLinks.Encounters.New.UrlCreator(SubjectId, ContextManager.Current.CurrentProjectId.Value, IntervalId).Redirect();
            }
            else
            {
                PageLinks.Encounters.Update.UrlCreator(Project.ProjectId, EncounterId.Value).Redirect();
            }
        }
    }

    protected bool CanCreateEncounter(IntervalEncounter encounter)
    {
        // A row that already has an encounter is always allowed.
        if (encounter.HasEncounter)
        {
            return true;
        }

        // Only Due, Missed or NotDue intervals can go on to get a new encounter.
        if (encounter.SubjectIntervalStatus != SubjectIntervalStatus.EncounterDue
            && encounter.SubjectIntervalStatus != SubjectIntervalStatus.EncounterMissed
            && encounter.SubjectIntervalStatus != SubjectIntervalStatus.EncounterNotDue)
        {
            return false;
        }

        DataCollectionSummary DataCollectionSummary = Entity;

        EnrollmentStatus EnrollmentStatus = DataCollectionSummary.IntervalEncounterCollection.EnrollmentStatus;
        
        // Creation is allowed only for Enrolled, FormerlyEnrolled, FormerlyRandomized or
        // RandomizingNotConfigured subjects.
        if (EnrollmentStatus != EnrollmentStatus.Enrolled
            && EnrollmentStatus != EnrollmentStatus.FormerlyEnrolled
            && EnrollmentStatus != EnrollmentStatus.FormerlyRandomized
            && EnrollmentStatus != EnrollmentStatus.RandomizingNotConfigured)
        {
            return false;
        }

        if (EnrollmentStatus == EnrollmentStatus.Enrolled)
        {
            // For example, an enrolled subject's fixed interval in a FixedIntervals project is
            // allowed at once. Any other interval needs a baseline encounter to exist.
            if (encounter.IsBaseline
                || encounter.IsIntervalFixed && encounter.IntervalUsageType == IntervalUsageType.FixedIntervals
                || !encounter.IsIntervalFixed && encounter.IntervalUsageType == IntervalUsageType.FloatingIntervals)
            {
                return true;
            }

            IntervalEncounter BaselineEncounter = DataCollectionSummary.IntervalEncounterCollection.BaselineEncounter;
            return (BaselineEncounter != null) && BaselineEncounter.HasEncounter;
        }
        else
        {
            // For the non-enrolled statuses, the first screening interval, and any non-fixed
            // interval outside FloatingIntervals usage, are allowed.
            if (encounter.IsFirstScreeningInterval
                || !encounter.IsIntervalFixed && encounter.IntervalUsageType != IntervalUsageType.FloatingIntervals)
            {
                return true;
            }

            IntervalEncounter FirstScreeningEncounter = DataCollectionSummary.IntervalEncounterCollection.FirstScreeningEncounter;
            // Otherwise the first screening encounter must exist and the project must use
            // FixedIntervals.
            return (FirstScreeningEncounter != null) && FirstScreeningEncounter.HasEncounter && encounter.IntervalUsageType == IntervalUsageType.FixedIntervals;
        }
    }
    #endregion Event Handling
}
