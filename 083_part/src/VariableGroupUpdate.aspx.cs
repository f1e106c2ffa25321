/*
 * Lets a subject enter data for one variable group, either inside an interval encounter when an
 * IntervalId page parameter is present or at project level when it is not. The encounter holder,
 * the encounter, the data-entry data set and the adapter that wraps it are each built on first use
 * and stored in the page's data cache under a fixed key, and later reads reuse those instances.
 * PreValidate disables the data-entry validators and OnValidate turns them back on, checks the
 * panel and, for fixed enrollment intervals, computes the enrollment status that OnSave later
 * persists. Save and Cancel both return to the previous page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Variables;

public partial class SubjectHome_VariableGroupUpdate : UpdateEntityBasePage<Subject>
{
  /// <summary>
  /// Key under which GetEncounterHolder stores the Encounter it builds together with the holder.
  /// </summary>
  private const string EncounterCacheKey = "Encounter";

  /// <summary>
  /// Assigned only by OnValidate on the encounter path and read by OnSave, so validation must run
  /// before saving for the persisted status to be current.
  /// </summary>
  private EnrollmentStatus _calculatedEnrollmentStatus;

  public SubjectHome_VariableGroupUpdate()
  {
    ShowSystemMenu = false;
  }

  protected CymeVik.Data.Xsd.VariableDataEntryDataSet DataEntryDataSet
  {
    get
    {
      if (!DataCache.Contains("DataEntryDataSet"))
      {
        // In encounter mode the data set comes from the encounter holder, which builds the holder
        // if needed; otherwise the subject's project-level data is loaded.
        CymeVik.Data.Xsd.VariableDataEntryDataSet dataEntryDataSet = IsEncounter ?
          EncounterHolder.DataEntryDataSet :
          SubjectDataEntryManager.GetData(CustomerId, ProjectId.Value, Entity.SubjectId.Value, true);

        DataCache.AddCachedObject("DataEntryDataSet", dataEntryDataSet);
      }

      return DataCache.GetCachedObject<CymeVik.Data.Xsd.VariableDataEntryDataSet>("DataEntryDataSet");
    }
  }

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
          // A new encounter has no EncounterId yet, so the lookup receives SqlInt32.Null.
          SqlInt32 encouunterIdSql = encounterId == null ? SqlInt32.Null : (SqlInt32)encounterId.Value;

          IDictionary<int, string> intervalExternalVariableValues = VariableManager.SelectIntervalExternalDependentVariableValues(
            encouunterIdSql,
            IntervalId.Value,
            ProjectId.Value,
            Subject.SubjectId.Value);

          dataSetAdapter = new DataEntryDataSetAdapter(UserId, ProjectId.Value, Subject.SubjectId.Value, encounterId, DataEntryDataSet, intervalExternalVariableValues);
          // Encounter mode registers the holder's screening and variable-group-set expressions
          // under these names; project mode registers only ProjectExpression.
          dataSetAdapter.Expressions.Add("ScreeningExpression", EncounterHolder.ScreeningExpression);
          dataSetAdapter.Expressions.Add("IntervalExpression", EncounterHolder.VariableGroupSetExpression);
        }
        else
        {
          IDictionary<int, string> projectExternalVariableValues = VariableManager.SelectProjectSubjectExternalDependantVariableValues(
            ProjectId.Value,
            Subject.SubjectId.Value);
          dataSetAdapter = new DataEntryDataSetAdapter(UserId, ProjectId.Value, Subject.SubjectId.Value, DataEntryDataSet, projectExternalVariableValues);
          dataSetAdapter.Expressions.Add("ProjectExpression", CymeVik.Business.DataEntryEntity.GetVariableGroupSetExpression(DataEntryDataSet));
        }

        DataCache.AddCachedObject("DataSetAdapter", dataSetAdapter);
        // The same adapter instance is also stored under the preview key, so the preview panel and
        // this page share its state.
        DataCache.AddCachedObject("VariablePanelPreviewAdapter", dataSetAdapter);
      }

      return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataSetAdapter");
    }
  }

  protected Encounter Encounter
  {
    get
    {
      // Called for its side effect: it builds and caches the encounter together with the holder
      // before the cache is read.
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
    get
    {
      return PageParameters.Get<int?>("IntervalId");
    }
  }

  protected bool IsDue
  {
    get
    {
      return PageParameters.Get<bool>("isDue");
    }
  }

  protected bool IsEncounter
  {
    get
    {
      // Only IntervalId decides the mode; an EncounterId without an IntervalId is handled as
      // project-level entry.
      return IntervalId.HasValue;
    }
  }

  protected Subject Subject
  {
    get
    {
      return GetEntity();
    }
  }

  protected string VariableGroupName
  {
    get
    {
      return "Variable Group Name";
    }
  }

  private int? EncounterId
  {
    get
    {
      return PageParameters.Get<int?>("EncounterId");
    }
  }

  private int VariableGroupId
  {
    get
    {
      // Value throws when the page has no entity id; here the entity id names the variable group,
      // not the subject.
      return EntityId.Value;
    }
  }

  protected bool AllowSave
  {
    get
    {
      // Example: an unsigned group with editing of past forms turned off and isDue false gives
      // false, so saving is blocked.
      return !DataSetAdapter.IsVariableGroupSigned(EntityId.Value) &&
          (ProjectValue.AllowSubjectsToEditPastForms || IsDue);
    }
  }

  public override bool OnSave()
  {
    // The ids of groups the panel reports as invalid are passed to both persistence paths.
    IList<int> invalidVariableGroups = DataEntryPanel.InvalidVariableGroups.Select(vg => vg.VariableGroupId).ToList();
    CymeVik.Business.SubjectsNS.Enrollment enrollment = Subject.Enrollment;
    DataEntryDataSetAdapter dataSetAdapter = DataSetAdapter;
    // Data-entry status is recalculated on the adapter before its data and document list are
    // persisted.
    dataSetAdapter.CalculateVariableGroupDataEntryStatus(null);

    if (IsEncounter)
    {
      // Persists the encounter, its documents and the enrollment using the status computed in
      // OnValidate.
      EncounterManager.PersistEncounter(EncounterHolder, enrollment, dataSetAdapter.GetDocumentInfoList(), _calculatedEnrollmentStatus, invalidVariableGroups);
    }
    else
    {
      // Project-level path: the project-subject data is saved first, then the variable data, whose
      // returned completion status is copied onto the enrollment before the subject itself is
      // updated.
      ProjectSubjectManager.UpdateData(enrollment.ProjectSubject.DataSet);

      var completionStatus = SubjectDataEntryManager.UpdateSubjectVariableData(UserId, ProjectId.Value, base.Entity.SubjectId.Value, base.ProjectValue.AreSubjectsScreened, invalidVariableGroups, dataSetAdapter.DataSet, dataSetAdapter.GetDocumentInfoList());
      enrollment.ProjectSubject.DataCompletionStatus = completionStatus;

      SubjectManager.UpdateData(Subject);
    }

    // Documents are flushed only after the data has been persisted on either path.
    dataSetAdapter.FlushDocuments();

    return true;
  }

  public override bool OnValidate()
  {
    // The validators disabled in PreValidate are turned back on before the panel's invalid groups
    // are read.
    DataEntryPanel.EnableValidators(true);

    if (DataEntryPanel.InvalidVariableGroups.Count != 0)
    {
      return false;
    }

    if (IsEncounter)
    {
      EncounterHolder encounterHolder = EncounterHolder;

      // Enrollment status is recalculated only for fixed intervals used for enrollment; any other
      // encounter records Incomplete.
      if (encounterHolder.IntervalUsageType == IntervalUsageType.Enrollment && encounterHolder.IsIntervalFixed)
      {
        CymeVik.Data.Xsd.VariableDataEntryDataSet dataSet = DataSetAdapter.DataSet;

        EnrollmentStatusCalculator calculator = new EnrollmentStatusCalculator(encounterHolder.ScreeningExpression, DataSetAdapter.GetVariableValues(), dataSet.Variable);
        EnrollmentStatus newStatus = calculator.CalculateEnrollmentStatus();
        // The calculated status is adjusted for this encounter before it is checked against the
        // subject's current enrollment.
        _calculatedEnrollmentStatus = EncounterManager.AdjustNewStatus(encounterHolder, newStatus);

        if (encounterHolder.IsInvalidStatus(Subject.Enrollment, _calculatedEnrollmentStatus))
        {
          // A FailedValidation carrying the rejected status is added to the page's validators so
          // the failure can be reported.
          Page.Validators.Add(new CymeVik.Web.UI.Controls.Validators.FailedValidation("InvalidEncounterStatus", _calculatedEnrollmentStatus));
          return false;
        }
      }
      else
      {
        _calculatedEnrollmentStatus = EnrollmentStatus.Incomplete;
      }
    }

    // Project-level entry leaves _calculatedEnrollmentStatus untouched and relies on the base
    // validation alone.
    return base.OnValidate();
  }

  public override void PreValidate()
  {
    DataEntryPanel.EnableValidators(false);
  }

  protected override IDictionary GetDataCacheParameters()
  {
    IDictionary parameters = ContextManager.Current.GetGlobalParameters();
    // Value throws InvalidOperationException when the login has no subject id.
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
    return DataCache.GetCachedObject<int, ProjectValue, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
  }

  protected void Cancel_Click(object sender, EventArgs e)
  {
    SessionManager.PageHistory.ToPreviousPage();
  }

  protected EncounterHolder GetEncounterHolder()
  {
    // The holder and encounter are built together once; later calls return the cached holder.
    if (!DataCache.Contains("EncounterHolder"))
    {
      EncounterHolder holder;
      Encounter encounter;

      if (!EncounterId.HasValue)
      {
        // Add path: with no EncounterId, a new encounter is created for the IntervalId parameter
        // and the logged-in subject, and its data set is attached to the holder loaded for adding.
        int intervalId = PageParameters.Get<int>("IntervalId");
        int subjectId = SessionManager.AuthorizationContext.LoginResult.UsersSubjectId.Value;

        // Writes intervalId into the cache parameters so later loaders see the interval being
        // added to.
        DataCache.Parameters["intervalId"] = intervalId;

        encounter = new Encounter(UserId, intervalId, ProjectId.Value, subjectId, false);

        holder = EncounterDataEntryManager.SelectDataForAdd(CustomerId, ProjectId.Value, intervalId, false);
        holder.EncounterDataSet = encounter.DataSet;
        IntervalManager.PopulateEncounterHolderWithIntervalData(CustomerId, ProjectId.Value, subjectId, intervalId, holder);
      }
      else
      {
        // Update path: subject, interval and project come from the stored encounter, not from the
        // page parameters.
        holder = EncounterDataEntryManager.SelectDataForUpdate(CustomerId, EncounterId.Value, false);
        encounter = new Encounter(UserId, holder.EncounterDataSet, false);

        int subjectId = encounter.SubjectId.Value;
        int intervalId = holder.IntervalId.Value;
        int projectId = encounter.ProjectId.Value;
        IntervalManager.PopulateEncounterHolderWithIntervalData(CustomerId, projectId, subjectId, intervalId, holder);
      }

      // On both paths the cache's projectId parameter is set to the encounter's project.
      DataCache.Parameters["projectId"] = encounter.ProjectId.Value;

      DataCache.AddCachedObject("EncounterHolder", holder);
      DataCache.AddCachedObject(EncounterCacheKey, encounter);
    }

    return DataCache.GetCachedObject<EncounterHolder>("EncounterHolder");
  }

  protected void Save_Click(object sender, EventArgs e)
  {
    bool updated = Save();

    if (updated)
    {
      SessionManager.PageHistory.ToPreviousPage();
    }
  }

  private void Page_Load(object sender, EventArgs e)
  {
    // The data-entry panel is bound on every load, postbacks included.
    DataEntryPanel.DataBind();
  }
}
