/*
 * Wraps a data-entry group definition, a group status and a single variable value in adapter
 * objects whose lower-case members read and write the wrapped entity. Both group adapters rebuild
 * their `variables` collection adapter inside the Entity setter, and both constructors assign
 * through that setter, so the collection always wraps the current entity's list. Apply on a group
 * forwards to that collection's apply. JSVariableValue has nothing to apply, because its setters
 * write straight into its entity.
 */
using CymeVik.Business.JSAdapters;
using CymeVik.Business.VariableGroups;

namespace CymeVik.Business.DataEntry
{
  public class JSVariableGroup : IJSEntityAdapter<DataEntryVariableGroupDefinition>
  {
    private DataEntryVariableGroupDefinition _entity;

    public int id { get { return Entity.VariableGroupId; } }

    /// <summary>
    /// Replaced with a new adapter on every Entity assignment; the private setter leaves the Entity
    /// setter as the only place that sets it.
    /// </summary>
    public JSCollectionAdapter<JSVariable, DataEntryVariableDefinition> variables { get; private set; }

    public JSVariableGroup()
    {
      Entity = new DataEntryVariableGroupDefinition();
    }

    /// <param name="variableGroup"></param>
    public JSVariableGroup(DataEntryVariableGroupDefinition variableGroup)
    {
      Entity = variableGroup;
    }

    #region IJSEntityAdapter<DataEntryVariableGroupDefinition> Members

    public DataEntryVariableGroupDefinition Entity
    {
      get { return _entity; }
      // The value must be non-null, because Entity.Variables is read right after it is stored.
      set
      {
        _entity = value;
        variables = new JSCollectionAdapter<JSVariable, DataEntryVariableDefinition>(Entity.Variables);
      }
    }

    /// <summary>
    /// id has no setter, so the variables adapter is the only part of the group with anything to
    /// apply.
    /// </summary>
    public void Apply()
    {
      variables.apply();
    }

    #endregion
  }

  public class JSVariableGroupStatus : IJSEntityAdapter<DataEntryVariableGroupStatus>
  {
    private DataEntryVariableGroupStatus _entity;

    /// <summary>
    /// Unlike in JSVariableGroup, this is a public field, and the Entity setter overwrites it
    /// whenever a new entity is assigned.
    /// </summary>
    public JSCollectionAdapter<JSVariableValue, DataEntryVariableValue> variables;

    public int id
    {
      get { return Entity.VariableGroupId; }
      set { Entity.VariableGroupId = value; }
    }

    /// <summary>
    /// Reading gives true for every status except NotCollected, while writing picks only between
    /// Collected and NotCollected.
    /// </summary>
    public bool collected
    {
      get { return Entity.DataCompletionStatus != CymeVik.Common.Core.Enums.DataCompletionStatus.NotCollected; }
      set { Entity.DataCompletionStatus = value ? CymeVik.Common.Core.Enums.DataCompletionStatus.Collected : CymeVik.Common.Core.Enums.DataCompletionStatus.NotCollected; }
    }

    public JSVariableGroupStatus()
    {
      Entity = new DataEntryVariableGroupStatus();
    }

    /// <param name="variableGroupValue"></param>
    public JSVariableGroupStatus(DataEntryVariableGroupStatus variableGroupValue)
    {
      Entity = variableGroupValue;
    }

    #region IJSEntityAdapter<DataEntryVariableGroupStatus> Members

    public DataEntryVariableGroupStatus Entity
    {
      get { return _entity; }
      set
      {
        _entity = value;
        variables = new JSCollectionAdapter<JSVariableValue, DataEntryVariableValue>(Entity.VariableValues);
      }
    }

    public void Apply()
    {
      variables.apply();
    }

    #endregion
  }

  public class JSVariableValue : IJSEntityAdapter<DataEntryVariableValue>
  {
    public object value
    {
      get { return Entity.Value; }
      // Stores null as an empty string and anything else through ToString, so setting 5 stores
      // "5"; the getter then returns that string, not the object that was set.
      set { Entity.Value = value == null ? "" : value.ToString(); }
    }

    public bool collected
    {
      get { return Entity.Collected; }
      set { Entity.Collected = value; }
    }

    public JSVariableValue()
    {
      Entity = new DataEntryVariableValue();
    }

    /// <param name="variableValue"></param>
    public JSVariableValue(DataEntryVariableValue variableValue)
    {
      Entity = variableValue;
    }

    #region IJSEntityAdapter<DataEntryVariableValue> Members

    public DataEntryVariableValue Entity { get; set; }

    /// <summary>
    /// Left empty because every setter on this adapter already writes into Entity.
    /// </summary>
    public void Apply()
    {
    }

    #endregion
  }
}
