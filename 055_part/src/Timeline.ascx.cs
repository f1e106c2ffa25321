/*
 * Binds a data-collection summary's interval encounter list to a list view and turns each row's
 * edit command into a redirect to a new or existing encounter page. CanCreateEncounter decides for
 * each row whether that action applies, using the row's interval status, the collection's
 * enrollment status and the collection's baseline and screening encounters. SubjectId is kept in
 * ViewState so it survives postbacks, and the host must set it before a command arrives because
 * the new-encounter link reads it.
 */
using System.Web.Security;
using System.Web.UI.WebControls;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Jquery;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Data;
using CymeVik.Web.UI.Navigation.Pages;

public partial class Subjects_Controls_Timeline : EntityUserControl<DataCollectionSummary>
{   
    protected App_Code.IntervalEncounterListView ListView;

    #region Properties

    public int SubjectId
    {
        // The cast unboxes the ViewState entry, so reading SubjectId before it has ever been
        // assigned throws instead of returning zero.
        get { return (int)ViewState["SubjectId"]; }
        set { ViewState["SubjectId"] = value; }
    }

    #endregion

    #region Gui Database

    /// <summary>
    /// Entity must already be loaded, because after the base binding the list view is bound
    /// straight to its interval encounter list.
    /// </summary>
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
        // Key 0 is the interval id and key 1 the encounter id, which is null when the interval has
        // no encounter yet, so these positions must match the keys the list view is configured
        // with.
        var intervalId = ListView.GetDataKey<int>(e.Item, 0);
        var encounterId = ListView.GetDataKey<int?>(e.Item, 1);

        // Any other command name is ignored.
        if (e.CommandName == "EditEncounter")
        {
            // Create a new encounter
            if (!encounterId.HasValue)
            {
                PageLinks.Encounters.New.UrlCreator(SubjectId, ContextManager.Current.CurrentProjectId.Value,
                                                    intervalId).Redirect();
                // The return stops the update redirect below from also running for a row that has
                // no encounter.
                return;
            }

            PageLinks.Encounters.Update.UrlCreator(Project.ProjectId, encounterId.Value).Redirect();
        }
    }

    /// <summary>
    /// Example: with enrollment Screened, a fixed Baseline row with status EncounterDue skips the
    /// first-screening and non-fixed checks, so it returns true only once FirstScreeningEncounter
    /// exists and has an encounter.
    /// </summary>
    protected bool CanCreateEncounter(IntervalEncounter encounter)
    {
        // Encounter already exists, user can create it :-)
        if (encounter.HasEncounter)
        {
            return true;
        }

        // Only show Create button for these types
        if (encounter.SubjectIntervalStatus != SubjectIntervalStatus.EncounterDue &&
            encounter.SubjectIntervalStatus != SubjectIntervalStatus.EncounterMissed &&
            encounter.SubjectIntervalStatus != SubjectIntervalStatus.EncounterNotDue)
        {
            return false;
        }

        // Statuses other than Canceled, Enrolled, Randomized and Screened reject every row that
        // has no encounter.
        var enrollmentStatus = Entity.IntervalEncounterCollection.EnrollmentStatus;

        // In a valid enrollment status
        if (enrollmentStatus != EnrollmentStatus.Canceled &&
            enrollmentStatus != EnrollmentStatus.Enrolled &&
            enrollmentStatus != EnrollmentStatus.Randomized &&
            enrollmentStatus != EnrollmentStatus.Screened)
        {
            return false;
        }

        // Canceled
        if (enrollmentStatus == EnrollmentStatus.Canceled)
        {
            // In a canceled enrollment, any row not allowed by the three checks below needs a
            // recorded baseline encounter in the collection.
            if (encounter.IsBaseline)
            {
                return true;
            }

            // Fixed baseline
            if (encounter.IsIntervalFixed && encounter.IntervalUsageType == IntervalUsageType.Baseline)
            {
                return true;
            }

            // Not fixed post baseline
            if (!encounter.IsIntervalFixed && encounter.IntervalUsageType == IntervalUsageType.PostBaseline)
            {
                return true;
            }

            // Has baseline encounter
            var baselineEncounter = Entity.IntervalEncounterCollection.BaselineEncounter;
            // A missing baseline encounter yields false rather than an exception.
            return baselineEncounter != null && baselineEncounter.HasEncounter;
        }

        // From here the enrollment is Enrolled, Randomized or Screened.
        if (encounter.IsFirstScreeningInterval)
        {
            return true;
        }

        // Not fixed pre baseline
        if (!encounter.IsIntervalFixed && encounter.IntervalUsageType != IntervalUsageType.PostBaseline)
        {
            // A fixed PostBaseline row fails both this check and the final one, so it returns
            // false.
            return true;
        }

        // Baseline interval once the first screening encounter exists
        var screeningEncounter = Entity.IntervalEncounterCollection.FirstScreeningEncounter;
        return screeningEncounter != null && screeningEncounter.HasEncounter && encounter.IntervalUsageType == IntervalUsageType.Baseline;
    }
    

    #endregion
}
