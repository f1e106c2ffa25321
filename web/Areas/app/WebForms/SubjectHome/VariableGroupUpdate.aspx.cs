/*
 * Lets a subject enter and save data for one variable group. An IntervalId in the query puts the
 * page in encounter mode; without one it works at project level. State is built lazily and kept in
 * the DataCache: GetEncounterHolder loads or creates the encounter, and DataEntryDataSet and
 * DataSetAdapter wrap the entry data and the expressions evaluated against it.
 * _calculatedEnrollmentStatus is written by OnValidate and read by OnSave, so an encounter is
 * persisted with the status computed during validation in the same request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Encounters;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;


public partial class SubjectHome_VariableGroupUpdate : UpdateEntityBasePage<Subject>
{
    protected CheckBox ShowActionsMenuCheckBox;
    protected DataEntryPanel DataEntryPanel; 
    protected CymeVik.Web.UI.Controls.Buttons.Button SaveButton;
    protected CymeVik.Web.UI.Controls.Buttons.Button CancelButton;
    protected CymeVik.Web.UI.Controls.Buttons.Button BackButton;

    #region Keys

    /// <summary>
    /// GetEncounterHolder stores the Encounter under this key, and the Encounter property reads it
    /// from there.
    /// </summary>
    private const string EncounterCacheKey = "Encounter";

    #endregion

    /// <summary>
    /// Need to keep this around just in case the encounter is fixed and the enrollment status
    /// changed, so we can adjust the data completion status if necessary.
    /// </summary>
    private EnrollmentStatus _calculatedEnrollmentStatus = 0;

    #region Properties

    protected VariableDataEntryDataSet DataEntryDataSet
    {
        get
        {
            // The first read chooses the source. In encounter mode it is the holder's own data
            // set; otherwise the subject's project data is loaded. Later reads return the cached
            // object instead of loading again.
            if (!DataCache.Contains("DataEntryDataSet"))
            {
                var dataEntryDataSet = IsEncounter
                    ? EncounterHolder.DataEntryDataSet
                    : SubjectDataEntryManager.GetData(UserId, CustomerId, ProjectId.Value, Entity.SubjectId, true, false);

                DataCache.AddCachedObject("DataEntryDataSet", dataEntryDataSet);
            }

            return DataCache.GetCachedObject<VariableDataEntryDataSet>("DataEntryDataSet");
        }
    }

    protected DataEntryDataSetAdapter DataSetAdapter
    {
        get
        {
            if (!DataCache.Contains("DataSetAdapter"))
            {
                DataEntryDataSetAdapter result;
                // In encounter mode the adapter also gets the encounter id, the interval's
                // external dependent variable values, and both the screening and interval
                // expressions. The project adapter gets only a project expression built from the
                // data set.
                if (IsEncounter)
                {
                    int? encounterId = PageParameters.Get<int?>("EncounterId");
                    var externalDependentData =
                        VariableManager.SelectIntervalExternalDependentVariableValues(encounterId, IntervalId.Value, ProjectId.Value, Subject.SubjectId);

                    result = new DataEntryDataSetAdapter(ProjectId.Value, Subject.SubjectId, encounterId, DataEntryDataSet, externalDependentData);
                    result.Expressions.Add("ScreeningExpression", EncounterHolder.ScreeningExpression);
                    result.Expressions.Add("IntervalExpression", EncounterHolder.VariableGroupSetExpression);
                }
                else
                {
                    result = new DataEntryDataSetAdapter(ProjectId.Value, Subject.SubjectId, DataEntryDataSet);
                    result.Expressions.Add("ProjectExpression", EncounterHolder.GetVariableGroupSetExpression(DataEntryDataSet));
                }

                DataCache.AddCachedObject("DataSetAdapter", result);
                // The same adapter is cached under two keys, so a lookup by either
                // "DataSetAdapter" or "VariablePanelPreviewAdapter" finds it.
                DataCache.AddCachedObject("VariablePanelPreviewAdapter", result);
            }

            return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataSetAdapter");
        }
    }
   
    protected Encounter Encounter
    {
        get 
        {
            // This call is needed for its side effect: the Encounter is cached only by
            // GetEncounterHolder.
            GetEncounterHolder();
            return DataCache.GetCachedObject<Encounter>(EncounterCacheKey); 
        }
    }

    protected EncounterHolder EncounterHolder
    {
        get { return GetEncounterHolder(); }
    }

    protected int? IntervalId
    {
        get { return PageParameters.Get<int?>("IntervalId"); }
    }

    protected bool IsProjectVariableGroup
    {
        get { return PageParameters.Get<bool>("isProjectVariableGroup"); }
    }

    /// <summary>
    /// Only IntervalId selects encounter mode; an EncounterId without an IntervalId still leaves
    /// the page at project level.
    /// </summary>
    protected bool IsEncounter { get { return IntervalId.HasValue; } }

    protected Subject Subject
    {
        get { return GetEntity(); }
    }

    protected string VariableGroupName
    {
        get
        {
            return "Variable Group Name";
        }
    }

    #region Furl parameters
    private int? EncounterId {
        get
        {
            return PageParameters.Get<int?>("EncounterId");
        }
    }

    /// <summary>
    /// The group id is the page's EntityId, and .Value throws if it is missing.
    /// </summary>
    private int VariableGroupId { get { return EntityId.Value; } }

    #endregion

    #endregion

    public SubjectHome_VariableGroupUpdate()
    {
        this.ShowSystemMenu = false;
    }

    #region Event Handlers
    #region ProcessRequest

    public override bool OnSave()
    {
        // Groups that failed server validation are not a reason to stop here; their ids are passed
        // to the persistence call in both branches.
        var invalidVariableGroupIds = DataEntryPanel.InvalidVariableGroups.Select(vg => vg.VariableGroupId).ToList();

        var enrollment = Subject.Enrollment;
        var dataSetAdapter = DataSetAdapter;
        // Data entry statuses are recalculated before either branch reads the adapter's documents
        // and data set.
        dataSetAdapter.CalculateVariableGroupDataEntryStatus(null);

        if (IsEncounter)
        {
            // The status passed here stays 0 unless OnValidate computed one for a fixed screening
            // interval.
            EncounterManager.PersistEncounter(
                UserId, 
                EncounterHolder, 
                enrollment,
                dataSetAdapter.GetDocumentInfoList(), 
                _calculatedEnrollmentStatus,
                invalidVariableGroupIds);
        }
        else
        {
            // Only the first project subject row of the enrollment's data set is written. The
            // completion status returned by the variable data update is then stored on the
            // enrollment before the subject itself is updated.
            ProjectSubjectManager.UpdateData(enrollment.ProjectSubject.DataSet.ProjectSubject[0]);
            var dataCompletionStatus = SubjectDataEntryManager.UpdateSubjectVariableData(UserId, ProjectId.Value, Entity.SubjectId, ProjectValue.AreSubjectsScreened, invalidVariableGroupIds, dataSetAdapter.DataSet, dataSetAdapter.GetDocumentInfoList(), false);
            enrollment.ProjectSubject.DataCompletionStatus = dataCompletionStatus;
            SubjectManager.UpdateData(Subject);
        }

        // Documents are flushed only after the encounter or subject data has been written.
        dataSetAdapter.FlushDocuments();
        return true;
    }

    public override bool OnValidate()
    {
        // Client side validation
        DataEntryPanel.EnableValidators(true);

        // Server side variable group validators
        if (DataEntryPanel.InvalidVariableGroups.Count != 0) return false;

        // Check that the status change (if any) is okay
        if (IsEncounter)
        {
            var encounterHolder = EncounterHolder;
            // A Screening interval of a non-fixed type takes the else branch, just like any
            // non-screening interval, and resets the status to 0.
            if ((encounterHolder.IntervalUsageType == IntervalUsageType.Screening) && encounterHolder.IntervalType == IntervalType.Fixed)
            {
                // Only do screening expression calculation at encounter level if it is a fixed screening interval	

                // Need to calculate the enrollment status, if it has changed, 
                // Need to perform validation to check that the screening form is the first encounter, that each variable group in the next status has been completed,
                // that each variable group in the old status has been removed, that there are no forms for a status no longer in use
                // and that there is a form for any new status

                var dataSet = DataSetAdapter.DataSet;

                var calculator = new EnrollmentStatusCalculator(encounterHolder.ScreeningExpression,
                    DataSetAdapter.GetVariableValues(),
                    dataSet.Variable);

                // The raw status from the screening expression over the current values is then
                // adjusted using the encounter details, which depend on whether the subject
                // already has a follow-up encounter. The adjusted value is what OnSave persists.
                var calculatedEnrollmentStatus = calculator.CalculateEnrollmentStatus();

                var enrollment = Subject.Enrollment;
                // With a null enrollment, the null-conditional comparison yields false, meaning no
                // follow-up encounter.
                var encounterDetails = encounterHolder.GetEncounterDetails(enrollment?.HasFollowUpEncounter == true);
                _calculatedEnrollmentStatus = ScreeningEncounterUtils.AdjustEnrollmentStatus(encounterHolder.ProjectId, encounterDetails, calculatedEnrollmentStatus);

                var errors = new List<CymeVik.Common.Core.Errors.CymeVikError>();
                // ValidateNewStatus reports problems only through the errors list. Any entry in it
                // produces one message built around the calculated status, and the individual
                // errors are not shown.
                ScreeningEncounterUtils.ValidateNewStatus(encounterHolder.ProjectId, enrollment.ProjectSubject.SiteId, enrollment.EnrollmentStatus, encounterHolder.GetOriginalEnrollmentStatus(), encounterDetails, _calculatedEnrollmentStatus, encounterHolder.IsForDoubleEntry, errors, null);
                var validationMessage = errors.Any() ? EncounterHolder.CreateInvalidStatusMessage(_calculatedEnrollmentStatus) : null;

                if (validationMessage != null)
                {
                    // Adding the message to Page.Validators puts it beside the page's other
                    // validators before returning false.
                    Page.Validators.Add(new FailedValidation(validationMessage));
                    return false;
                }
            }
            else
            {
                // Set the enrollment status to 0, so there is no chance the enrollment status will be changed on the subject level,
                // just because the encounter level was modified.
                _calculatedEnrollmentStatus = 0;
            }
        }

        // Base validation runs only after the panel check and the status check have both passed.
        return base.OnValidate();
    }

    public override void PreValidate()
    {
        // Need to turn off client validators before saving, because server side validators are used
        // to calculate enrollment status before calling save.
        DataEntryPanel.EnableValidators(false);
    }

    #endregion
    #region ProcessParameters

    protected override IDictionary GetDataCacheParameters()
    {
        var parameters = ContextManager.Current.GetGlobalParameters();
        // The subject id comes from the principal's security context, and .Value throws when the
        // login has no subject id.
        parameters.Add("subjectId", CymeVik.Web.UI.Security.CymeVikPrincipal.Current.SecurityContext.SubjectId.Value);
        parameters.Add("intervalId", IntervalId);
        parameters.Add("encounterId", EncounterId);
        parameters.Add("variableGroupId", VariableGroupId);
        parameters.Add("includeUserInfo", false);
        parameters.Add("usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles);

        return parameters;
    }

    protected override CymeVik.Business.SubjectsNS.Subject GetEntity()
    {
        return DataCache.GetCachedObject<int, IList<CymeVik.Common.Core.Security.UserRoleAssignment>, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
    }

    #endregion
    #region Events

    protected void Cancel_Click(object sender, EventArgs e)
    {
        SessionManager.PageHistory.ToPreviousPage();
    }

    #endregion
    #endregion

    #region Methods

    /// <summary>
    /// Builds the holder and the encounter once per cache. Without an EncounterId, a new encounter
    /// is created for the query's IntervalId and the holder is loaded for adding. With one, the
    /// existing encounter is loaded for update and wrapped. Both paths record the encounter's
    /// project id in the cache parameters and cache the holder and encounter together.
    /// </summary>
    protected EncounterHolder GetEncounterHolder()
    {
        if (!DataCache.Contains("EncounterHolder"))
        {
            EncounterHolder encounterHolder;
            Encounter encounter;

            if (EncounterId == null)
            {
	            var intervalId = PageParameters.Get<int>("IntervalId");
	            var subjectId = CymeVik.Web.UI.Security.CymeVikPrincipal.Current.SecurityContext.SubjectId.Value;

                // The intervalId cache parameter is overwritten with the value read here as a
                // non-nullable int.
                DataCache.Parameters["intervalId"] = intervalId;

                encounter = new Encounter(intervalId, ProjectId.Value, subjectId, false);
                encounterHolder = EncounterDataEntryManager.SelectDataForAdd(CustomerId, ProjectId.Value, subjectId,  intervalId, false);

                // The holder is linked to the newly created encounter's data set.
                encounterHolder.EncounterDataSet = encounter.DataSet;
            }
            else
            {
                encounterHolder = EncounterDataEntryManager.SelectDataForUpdate(UserId, CustomerId, EncounterId.Value,  true, false);
                encounter = new Encounter(encounterHolder.EncounterDataSet, false);
            }


            DataCache.Parameters["projectId"] = encounter.ProjectId;
            DataCache.AddCachedObject("EncounterHolder", encounterHolder);
            DataCache.AddCachedObject(EncounterCacheKey, encounter);
        }

        return DataCache.GetCachedObject<EncounterHolder>("EncounterHolder");
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        // Navigation back happens only when Save returns true; otherwise the user stays on this
        // page.
        if (Save())
        {
            SessionManager.PageHistory.ToPreviousPage();
        }
    }
    #endregion

    private void Page_Load(object sender, EventArgs e)
    {
        // The panel is bound on every request, postbacks included.
        DataEntryPanel.DataBind();
    }

    protected bool AllowSave
    {
        get
        {
            // A signed group can never be saved. Otherwise saving is allowed for project variable
            // groups, when the holder has no encounter, or when the encounter is editable. Because
            // of short-circuiting, EncounterHolder is not touched when IsProjectVariableGroup is
            // true. Example: an unsigned, non-project group in an existing, non-editable encounter
            // gives false.
            return (!DataSetAdapter.IsVariableGroupSigned(EntityId.Value))
                   && (IsProjectVariableGroup || !EncounterHolder.HasEncounter || EncounterHolder.IsEditable);
        }
    }
}
