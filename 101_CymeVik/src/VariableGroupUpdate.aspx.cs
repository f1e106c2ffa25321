/*
 * Data entry page for one variable group of the logged-in subject. It works either inside an
 * encounter, when an IntervalId is given, or directly on the subject's project data. The dataset,
 * the adapter and the encounter holder are built lazily and kept in DataCache, so each is built
 * only once per cache lifetime. OnValidate sets _calculatedEnrollmentStatus, and OnSave passes
 * that value to EncounterManager.PersistEncounter, so in encounter mode validation has to run
 * before saving on the same request; otherwise the field holds its default.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.HelpAndSupportNS;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.QueryNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.EventArgs;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Business;
using CymeVik.Data.Xsd;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Variables;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;

public class SubjectHome_VariableGroupUpdate : UpdateEntityBasePage<Subject>
{
    #region CONST

    private const string EncounterCacheKey = "Encounter";

    #endregion

    #region MEMBERS

    /// <summary>
    /// Written only by OnValidate in encounter mode. It stays at its default in subject mode, where
    /// OnSave does not read it.
    /// </summary>
    private EnrollmentStatus _calculatedEnrollmentStatus;

    protected CheckBox ShowActionsMenuCheckBox;
    protected DataEntryPanel DataEntryPanel;
    protected CymeVik.Web.UI.Controls.Buttons.Button SaveButton;
    protected CymeVik.Web.UI.Controls.Buttons.Button CancelButton;
    protected CymeVik.Web.UI.Controls.Buttons.Button BackButton;

    #endregion

    #region PARAMETERS

    /// <summary>
    /// In encounter mode the rows come from the encounter holder's dataset. Otherwise they are
    /// loaded for the subject and project. Either way the result is stored under "DataEntryDataSet"
    /// so later reads reuse it.
    /// </summary>
    protected VariableDataEntryDataSet DataEntryDataSet
    {
        get
        {
            if (!DataCache.Contains("DataEntryDataSet"))
            {
                VariableDataEntryDataSet dataset = IsEncounter
                                                       ? EncounterHolder.DataEntryDataSet
                                                       : SubjectDataEntryManager.GetData(CustomerId, ProjectId.Value, Entity.SubjectId, true);
                DataCache.AddCachedObject("DataEntryDataSet", dataset);
            }

            return DataCache.GetCachedObject<VariableDataEntryDataSet>("DataEntryDataSet");
        }
    }

    /// <summary>
    /// In encounter mode the adapter also gets external dependent variable values for the interval,
    /// and the screening and interval expressions. In subject mode it gets only the project
    /// expression. The same instance is stored under two cache keys so readers of
    /// "VariablePanelPreviewAdapter" see this adapter.
    /// </summary>
    protected DataEntryDataSetAdapter DataSetAdapter
    {
        get
        {
            if (!DataCache.Contains("DataSetAdapter"))
            {
                DataEntryDataSetAdapter dataSetAdapter;
                if (IsEncounter)
                {
                    int? encounterId = PageParameters.Get<int?>("EncounterId");
                    IDictionary<int, string> varVals = VariableManager.SelectIntervalExternalDependentVariableValues(encounterId, IntervalId.Value, ProjectId.Value, Subject.SubjectId);
                    dataSetAdapter = new DataEntryDataSetAdapter(UserId, ProjectId.Value, Subject.SubjectId, encounterId, DataEntryDataSet, varVals);
                    dataSetAdapter.Expressions.Add("ScreeningExpression", EncounterHolder.ScreeningExpression);
                    dataSetAdapter.Expressions.Add("IntervalExpression", EncounterHolder.VariableGroupSetExpression);
                }
                else
                {
                    dataSetAdapter = new DataEntryDataSetAdapter(UserId, ProjectId.Value, Subject.SubjectId, DataEntryDataSet);
                    dataSetAdapter.Expressions.Add("ProjectExpression", DataEntryEntity.GetVariableGroupSetExpression(DataEntryDataSet));
                }

                DataCache.AddCachedObject("DataSetAdapter", dataSetAdapter);
                DataCache.AddCachedObject("VariablePanelPreviewAdapter", dataSetAdapter);
            }

            return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataSetAdapter");
        }
    }

    /// <summary>
    /// GetEncounterHolder is called for its side effect of filling the cache, because the Encounter
    /// is stored under EncounterCacheKey only as part of that call.
    /// </summary>
    protected Encounter Encounter
    {
        get
        {
            GetEncounterHolder();
            return DataCache.GetCachedObject<Encounter>(EncounterCacheKey);
        }
    }

    protected EncounterHolder EncounterHolder
    {
        get
        {
            return GetEncounterHolder();
        }
    }

    protected int? IntervalId
    {
        get { return PageParameters.Get<int?>("IntervalId"); }
    }

    protected bool IsDue
    {
        get { return PageParameters.Get<bool>("isDue"); }
    }


    /// <summary>
    /// The presence of IntervalId in the page parameters is what switches every member between
    /// encounter mode and subject mode.
    /// </summary>
    protected bool IsEncounter
    {
        get { return IntervalId.HasValue; }
    }

    protected Subject Subject
    {
        get { return GetEntity(); }
    }

    protected string VariableGroupName
    {
        get { return "Variable Group Name"; }
    }

    #endregion

    #region INTERNAL PARAMETERS

    private int? EncounterId
    {
        get { return PageParameters.Get<int?>("EncounterId"); }
    }

    private int VariableGroupId
    {
        get { return EntityId.Value; }
    }

    /// <summary>
    /// Saving is blocked whenever the group is signed. Example: an unsigned group with
    /// AllowSubjectsToEditPastForms false and isDue false gives false; the same group with isDue
    /// true gives true.
    /// </summary>
    protected bool AllowSave
    {
        get
        {
            return !DataSetAdapter.IsVariableGroupSigned(EntityId.Value)
                   // Only suppress variable groups when study isn't allowing subject edits.
                   && (ProjectValue.AllowSubjectsToEditPastForms || IsDue);
        }
    }

    #endregion

    #region CONSTRUCTOR

    public SubjectHome_VariableGroupUpdate()
    {
        ShowSystemMenu = false;
    }

    #endregion

    #region OVERRIDES

    /// <summary>
    /// The invalid group ids are taken from the panel before anything is persisted, and both
    /// branches receive them. FlushDocuments runs after either branch, once the data has been
    /// stored.
    /// </summary>
    public override bool OnSave()
    {
        IList<int> invalidVariableGroupIds = DataEntryPanel.InvalidVariableGroups.Select(vg => vg.VariableGroupId).ToList();
        DataEntryDataSetAdapter dataSetAdapter = DataSetAdapter;

        Enrollment enrollment = Subject.Enrollment;

        dataSetAdapter.CalculateVariableGroupDataEntryStatus(null);

        if (IsEncounter)
        {
            EncounterManager.PersistEncounter(
                EncounterHolder,
                enrollment,
                null,
                dataSetAdapter.GetDocumentInfoList(),
                _calculatedEnrollmentStatus,
                invalidVariableGroupIds);
        }
        else
        {
            // The project subject row is written before the variable data. The returned completion
            // status is set on the enrollment before SubjectManager.UpdateData, so the subject
            // passed to that call already carries it.
            ProjectSubjectManager.UpdateData(enrollment.ProjectSubject.DataSet.ProjectSubject[0]);

            DataCompletionStatus completionStatus = SubjectDataEntryManager.UpdateSubjectVariableData(
                UserId, ProjectId.Value,  Entity.SubjectId, ProjectValue.AreSubjectsScreened, invalidVariableGroupIds,
                dataSetAdapter.DataSet, null, dataSetAdapter.GetDocumentInfoList());

            enrollment.ProjectSubject.DataCompletionStatus = completionStatus;

            SubjectManager.UpdateData(Subject);
        }

        dataSetAdapter.FlushDocuments();
        return true;
    }

    /// <summary>
    /// Validators are switched back on here after PreValidate switched them off. Any invalid group
    /// on the panel stops validation before the enrollment status is calculated.
    /// </summary>
    public override bool OnValidate()
    {
        DataEntryPanel.EnableValidators(true);

        if (DataEntryPanel.InvalidVariableGroups.Count > 0)
            return false;

        if (IsEncounter)
        {
            EncounterHolder encounterHolder = EncounterHolder;

            // The enrollment status is only recalculated for a fixed case reporting form interval.
            // It is derived from the screening expression and the current variable values, then
            // adjusted by EncounterManager. A status the holder reports as invalid for the
            // subject's enrollment adds a failed validation and stops the save.
            if (encounterHolder.IntervalUsageType == IntervalUsageType.CaseReportingForm && encounterHolder.IsIntervalFixed)
            {
                VariableDataEntryDataSet dataset = DataSetAdapter.DataSet;

                EnrollmentStatusCalculator statusCalculator = new EnrollmentStatusCalculator(
                    encounterHolder.ScreeningExpression, DataSetAdapter.GetVariableValues(), dataset.Variable);

                EnrollmentStatus newStatus = statusCalculator.CalculateEnrollmentStatus();
                _calculatedEnrollmentStatus = EncounterManager.AdjustNewStatus(encounterHolder, newStatus);

                var invalidStatus = encounterHolder.IsInvalidStatus(Subject.Enrollment, _calculatedEnrollmentStatus);
                if(invalidStatus)
                {
                    Page.Validators.Add(new FailedValidation("InvalidEncounterStatus", _calculatedEnrollmentStatus));
                    return false;
                }
            }
            else
            {
                _calculatedEnrollmentStatus = EnrollmentStatus.None;
            }
        }

        return base.OnValidate();
    }

    public override void PreValidate()
    {
        DataEntryPanel.EnableValidators(false);
    }

    /// <summary>
    /// Reading UsersSubjectId.Value requires the logged-in user to have a subject id. IntervalId
    /// and EncounterId may be null in the added parameters.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("subjectId", SessionManager.AuthorizationContext.LoginResult.UsersSubjectId.Value);
        parameters.Add("intervalId", IntervalId);
        parameters.Add("encounterId", EncounterId);
        parameters.Add("variableGroupId", VariableGroupId);
        parameters.Add("includeUserInfo", false);
        parameters.Add("usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles);
        return parameters;
    }

    protected override Subject GetEntity()
    {
        return DataCache.GetCachedObject(SubjectsDataLoaders.SubjectWithProjectData);
    }

    #endregion

    #region EVENT HANDLERS

    protected void Cancel_Click(object sender, EventArgs e)
    {
        SessionManager.PageHistory.ToPreviousPage();
    }

    #endregion METHODS

    #region METHODS

    /// <summary>
    /// A new encounter has no EncounterId. It takes the interval from the page parameters, where it
    /// is required, and the subject from the login, and writes intervalId into the cache
    /// parameters. An existing encounter is loaded by its id and wrapped with the loaded dataset.
    /// In both cases projectId is overwritten with the encounter's project before the holder and
    /// the encounter are cached.
    /// </summary>
    protected EncounterHolder GetEncounterHolder()
    {
        if (!DataCache.Contains("EncounterHolder"))
        {
            EncounterHolder encounterHolder;
            Encounter encounter;
            int intervalId, subjectId;

            int? encounterId = EncounterId;
            if (encounterId == null)
            {
                // New encounter: interval comes from the query string, subject from the logged-in
                // user, and the interval is pushed into the cache parameters for later loaders.
                intervalId = PageParameters.Get<int>("IntervalId");
                subjectId = SessionManager.AuthorizationContext.LoginResult.UsersSubjectId.Value;

                DataCache.Parameters["intervalId"] = intervalId;

                encounter = new Encounter(UserId, intervalId, ProjectId.Value, subjectId, false);

                encounterHolder = EncounterDataEntryManager.SelectDataForAdd(CustomerId, ProjectId.Value, subjectId, intervalId, false);
                // The holder is given the new encounter's dataset, so the holder and the cached
                // Encounter share the same data.
                encounterHolder.EncounterDataSet = encounter.DataSet;
            }
            else
            {
                encounterHolder = EncounterDataEntryManager.SelectDataForUpdate(CustomerId, encounterId.Value, true, false);
                encounter = new Encounter(UserId, encounterHolder.EncounterDataSet, false);
            }

            DataCache.Parameters["projectId"] = encounter.ProjectId;

            DataCache.AddCachedObject("EncounterHolder", encounterHolder);
            DataCache.AddCachedObject(EncounterCacheKey, encounter);
        }

        return DataCache.GetCachedObject<EncounterHolder>("EncounterHolder");
    }


    /// <summary>
    /// Navigation back only happens when Save reports success, so a failed validation keeps the
    /// user on the page.
    /// </summary>
    protected void Save_Click(object sender, EventArgs e)
    {
        if (Save())
        {
            SessionManager.PageHistory.ToPreviousPage();
        }
    }

    #endregion METHODS

    #region FORM METHODS

    /// <summary>
    /// The panel is bound on every request, including postbacks.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        DataEntryPanel.DataBind();
    }

    #endregion FORM METHODS
}
