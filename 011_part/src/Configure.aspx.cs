/*
 * Edits a cached randomization configuration: its treatment groups, its attributes and its
 * stratification (prognostic) factors. The configuration comes from DataCache through a
 * RandomizationDataLoaders loader, using the global context parameters. The variable searcher is
 * also kept in DataCache. Validation first saves the active editors into the entity, then checks
 * the entity's own rules. After that, OnSave passes the entity to RandomizationManager. Variables
 * picked in the finder become prognostic factors on the same entity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.Profile;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using App_Code.Controls.Events;
using CymeVik.Business.Projects;
using VariableFinder=Variables_Controls_Finder;

public partial class Randomizations_Configure : UpdateEntityBasePage<RandomizationConfiguration>
{
  private const string VariableFinderDataCacheKey = "VariableFinderDataCacheKey";

  public Randomizations_Configure()
  {
    SetActivatedControlPanelPreferenceOnAdd = true;
  }

  /// <summary>
  /// Maps each prognostic factor's VariableId to itself, so callers can test membership by key; a
  /// VariableId listed twice would make Dictionary.Add throw ArgumentException.
  /// </summary>
  public Dictionary<int,int> SelectedVariables 
  {
    get
    {
      Dictionary<int, int> dict = new Dictionary<int, int>();
      foreach (DataRowView row in Entity.PrognosticFactors)
      {
        dict.Add((int)row["VariableId"],(int) row["VariableId"]);
      }
      return dict;
    }
  }

  protected bool CanUpdateConfiguration
  {
    // Editing is allowed only while no subject has been randomized; a count of 1 or more returns
    // false.
    get { return Entity.NumberOfSubjectsRandomized == 0; }
  }

  #region override PageUpdateBasePage<RandomizationConfiguration> Methods

  public override bool OnSave()
  {
    RandomizationManager.UpdateData(Entity);
    return true;
  }

  public override bool OnValidate()
  {
    // Active editors are saved before GetValidationErrors runs, so the check sees their pending
    // edits.
    if ( TreatmentGroupList.IsActive)
    {
      TreatmentGroupList.Save();
    }
    if (Attributes.IsActive)
    {
      Attributes.Save();
    }

    List<ValidationMessage> messages = Entity.GetValidationErrors();
    // On errors, attributes are rebound and shown, and a FailedValidation carrying the messages is
    // added to Page.Validators. It then returns false without calling the base validation.
    if (messages.Count > 0)
    {
      TreatmentGroupList.Deactivate();
      Attributes.ReDataBind();
      Attributes.Activate();
      Page.Validators.Add(new FailedValidation(messages));
      return false;
    }

    return base.OnValidate();
  }

  #endregion override PageUpdateBasePage<RandomizationConfiguration> Methods

  #region TreatmentGroup ListView methods

  public List<RandomizationDataSet.TreatmentGroupRow> TreatmentGroupList_GetData()
  {
    RandomizationConfiguration config = DataCache.GetCachedObject<int, int, RandomizationConfiguration>(RandomizationDataLoaders.RandomizationConfiguration);

    // Empty filter and sort with CurrentRows return all rows not in the Deleted state, cast to the
    // typed row array.
    RandomizationDataSet.TreatmentGroupRow[] treatmentGroupRows = (RandomizationDataSet.TreatmentGroupRow[])config.DataSet.TreatmentGroup.Select("", "", DataViewRowState.CurrentRows);

    
    return treatmentGroupRows.ToList();
  }

  #endregion TreatmentGroup ListView methods

  #region DataStore Methods

  protected override System.Collections.IDictionary GetDataCacheParameters()
  {
    IDictionary parameters = ContextManager.Current.GetGlobalParameters();
    return parameters;
  }

  protected override RandomizationConfiguration GetEntity()
  {
    // Loaded by the same cache call that TreatmentGroupList_GetData and TreatmentGroup_DeleteItem
    // use.
    return DataCache.GetCachedObject<int, int, RandomizationConfiguration>(RandomizationDataLoaders.RandomizationConfiguration);
  }
  #endregion DataStore Methods

  #region treatmentgroups

  protected void TreatmentGroup_DeleteItem(int entityId, object sender, ListViewCommandEventArgs e)
  {
    RandomizationConfiguration config = DataCache.GetCachedObject<int, int, RandomizationConfiguration>(RandomizationDataLoaders.RandomizationConfiguration);
    config.DeleteTreatmentGroup(entityId);
    // Rebinding redraws the list after the group is removed.
    TreatmentGroupList.DataBind();

  }

  #endregion

  #region Stratification Factors

  protected void StratificationFactors_Delete(int entityId, object sender, EventArgs e)
  {
    Entity.RemovePrognosticFactor(entityId);
    ReDataBind();
  }

  protected List<DataRowView> StratificationFactors_GetData()
  {
    return Entity.PrognosticFactors.Cast<DataRowView>().ToList();
  }

  protected void StratificationFactors_ItemAdded(int entityId, object sender, EventArgs e)
  {
    ISearcher searcher = VariableFinder_GetData();

    // Name and category for the new factor are taken from the searcher's entity for this id.
    ISearcherEntity entity = searcher.FindVariable(entityId, null);
    Entity.AddPrognosticFactor(entityId, entity.Name, entity.Category);
    ReDataBind();

  }
  #endregion Stratification Factors

  #region Variable Finder


  protected ISearcher VariableFinder_GetData()
  {
    // The searcher is built once and then reused from the cache. CurrentProjectId must have a
    // value, because .Value on an empty nullable throws InvalidOperationException.
    if (!DataCache.Contains(VariableFinderDataCacheKey))
    {
      ISearcher searcher = ProjectSearcherManager.RandomizationSearcher(CustomerId, ContextManager.Current.CurrentProjectId.Value); 
      DataCache.AddCachedObject(VariableFinderDataCacheKey, searcher);
    }

    return DataCache.GetCachedObject<ISearcher>(VariableFinderDataCacheKey);
  }

  protected bool VariableFinder_IsIncluded( int entityId
                                          , VariableFinderSearchType searchtype
                                          , MedicationEntityGroup entitygroup
                                          , int? intervalId
                                          )
  {
    // A variable counts as included when it is already a prognostic factor; the other arguments
    // are ignored.
    return Entity.HasPrognosticFactor(entityId);
  }

  protected bool VariableFinder_IsSelectable(int entityid,
                                             VariableFinderSearchType searchtype,
                                             MedicationEntityGroup entitygroup,
                                             int? intervalid)
  {
    // Same rule as CanUpdateConfiguration: selection is allowed only before any subject is
    // randomized.
    return Entity.NumberOfSubjectsRandomized == 0;
  }

  protected void VariableFinder_ItemAdded(object sender,
                                          VariableFinderItemEventArgs e)
  {
    ISearcher searcher = VariableFinder_GetData();

    ISearcherEntity entity = searcher.FindVariable(e.EntityId, null);
    // Unlike StratificationFactors_ItemAdded, this handler does not call ReDataBind.
    Entity.AddPrognosticFactor(e.EntityId, entity.Name, entity.Category);
  }

  protected void VariableFinder_ItemRemoved(object sender,
                                            VariableFinderItemEventArgs e)
  {
    // Removal reuses the stratification delete, so it also rebinds.
    StratificationFactors_Delete(e.EntityId, sender, e);
  } 
  #endregion Variable Finder
}
