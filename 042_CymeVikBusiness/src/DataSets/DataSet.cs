/*
 * Keeps an editable export data set in memory: its column values, the intervals it covers and the
 * output variables it exports, all mapped to tables through LINQ to SQL attributes. Output
 * variables live in one entity set and are also indexed by id in three dictionaries, one per
 * wrapper kind (normal, calculated, recoded). The add, create, copy and remove methods update both
 * the list and the matching dictionary, and ReloadOutputVariableDictionaries rebuilds the
 * dictionaries from the list after loading or saving. Child entities removed from either set are
 * queued in deleted lists only if they were already persisted. The included-interval flags live on
 * rows of a lazily loaded project interval table, which is cleared and reloaded whenever
 * OutputIntervalGroupId changes.
 */
using CymeVik.Business.Variables;
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Linq;
using CymeVik.Business.Core;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Utils;
using System.Data.Linq;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.IntervalsNS;

namespace CymeVik.Business.DataSets
{
	/// <summary>
	/// Maps to the dbo.DataSet table. The two EntitySet callbacks set a new child's DataSetId and
	/// queue persisted children for deletion when they are removed.
	/// </summary>
	[Table(Name = "dbo.DataSet")]
	public class DataSet : PersistenceBase
	{
		/// <summary>
		/// Cached project interval table, loaded on first use by GetAllIntervalsInProject. Its
		/// rows' IsIncluded flags are the only record of which project intervals this data set
		/// includes.
		/// </summary>
		private IntervalDataSet.IntervalDataTable _allIntervalsInProject;
		private int _dataSetId;
		private int _projectId;
		private Nullable<int> _filterId;
		/// <summary>
		/// When this holds a value, intervals are identified by output interval id, not by interval
		/// id (see UsesOutputIntervals).
		/// </summary>
		private Nullable<int> _outputIntervalGroupId;
		private Nullable<int> _workspaceId;
		private bool _isForAllFixedIntervals;
		private string _dataSetName;
		private string _description;
		private bool _includeOnlyEnrolledSubjects;

		/// <summary>
		/// Chooses the key for every DataSetInterval lookup: with an output interval group, entries
		/// carry OutputIntervalId, otherwise IntervalId, and reading .Value on the other member
		/// would throw.
		/// </summary>
		public bool UsesOutputIntervals { get { return this.OutputIntervalGroupId != null; } }

		/// <summary>
		/// Chains to the default constructor so both entity sets exist. It then assigns fields
		/// directly instead of through the setters, so the OutputIntervalGroupId setter's interval
		/// clearing and reloading and the change notifications do not run here.
		/// </summary>
		public DataSet(int projectId, Nullable<int> workspaceId, Nullable<int> outputIntervalGroupId)
			: this()
		{
			this._projectId = projectId;
			this._workspaceId = workspaceId;
			this._outputIntervalGroupId = outputIntervalGroupId;
		}

		/// <summary>
		/// Walks every interval row in the project table and removes each one. RemoveInterval
		/// ignores rows that are not in the data set, so this works whatever is currently included.
		/// It is also used before a group change, while UsesOutputIntervals still reflects the old
		/// mode.
		/// </summary>
		public void ClearIntervals()
		{
			IntervalDataSet.IntervalDataTable intervalTable = this.GetAllIntervalsInProject(false);
			foreach (IntervalDataSet.IntervalRow intervalRow in intervalTable.Rows)
			{
				this.RemoveInterval(intervalRow.IntervalId);
			}
		}

		/// <summary>
		/// Adds an interval by id in whichever id space UsesOutputIntervals selects. GetIntervalRow
		/// runs first and throws if the id is not in the project table, before anything changes.
		/// Adding any fixed interval explicitly turns off IsForAllFixedIntervals.
		/// </summary>
		public void AddInterval(int intervalId)
		{
			IntervalDataSet.IntervalRow intervalRow = this.GetIntervalRow(intervalId);
			if (intervalRow.IsIntervalFixed) { this.IsForAllFixedIntervals = false; }

			// Entries removed earlier in this session sit in the deleted list. Those made in the
			// other mode are skipped, so an interval id is never matched against an output
			// interval id. Removing the entry and then returning right away keeps the foreach from
			// going on over a changed list.
			foreach (DataSetInterval dataSetInterval in _deletedDataSetIntervalList)
			{
				bool currentUsesOutputIntervals = (dataSetInterval.OutputIntervalId != null);
				if (this.UsesOutputIntervals != currentUsesOutputIntervals)
				{
					continue;
				}
				// Example: with a group set, a deleted entry with OutputIntervalId 7 matches a
				// call with intervalId 7 and is moved back instead of being recreated.
				int currentIntervalId = currentUsesOutputIntervals ? dataSetInterval.OutputIntervalId.Value : dataSetInterval.IntervalId.Value;
				if (currentIntervalId == intervalId)
				{
					// We are re-adding an interval that was previously deleted in this session.
					// This is necessary to keep the IntervalId to the DataSetInterval Table.
					this.DeletedDataSetIntervalList.Remove(dataSetInterval);
					// Putting the entry back in the entity set fires DataSetIntervalList_OnAdd,
					// which sets its DataSetId to this data set's id again.
					this.DataSetIntervalList.Add(dataSetInterval);
					this.MarkOneIntervalAsIncluded(intervalId, true);
					return;
				}
			}

			// A second add of the same id is a no-op, so the list never holds duplicates.
			foreach (DataSetInterval dataSetInterval in this.DataSetIntervalList)
			{
				int currentIntervalId = (!this.UsesOutputIntervals) ? dataSetInterval.IntervalId.Value : dataSetInterval.OutputIntervalId.Value;
				if (currentIntervalId == intervalId)
				{
					// We are adding an interval that is already added. We don't need to do nothing.
					return;
				}
			}

			// Only the member for the current mode is set. The other stays null, which is what the
			// mode check in the deleted-list loop relies on.
			DataSetInterval newDataSetInterval = new DataSetInterval();
			if (this.UsesOutputIntervals)
			{
				newDataSetInterval.OutputIntervalId = intervalId;
			}
			else
			{
				newDataSetInterval.IntervalId = intervalId;
			}
			this.DataSetIntervalList.Add(newDataSetInterval);
			this.MarkOneIntervalAsIncluded(intervalId, true);
		}

		/// <summary>
		/// Only the two medication categories are accepted, and anything else throws. Medications
		/// are always added as numeric variables with no variable group. A duplicate with the same
		/// entity, type and category is ignored by AddNormalVariable.
		/// </summary>
		public void AddMedication(ISearcherEntity medication, VariableGroupCategory category)
		{
			if (category != VariableGroupCategory.MEDICATIONS_AT_INTERVAL && category != VariableGroupCategory.MEDICATIONS_AT_SUBJECT)
			{
				throw new Exception("Invalid category for a medication: " + category);
			}
			this.AddNormalVariable(medication.EntityId, DataSetExportableEntityType.MEDICATION, VariableType.NUMERIC,
				category, medication.Code, medication.Name, null);
		}

		public void AddMedicationGroup(ISearcherEntity medicationGroup, VariableGroupCategory category)
		{
			if (category != VariableGroupCategory.MEDICATIONS_AT_INTERVAL && category != VariableGroupCategory.MEDICATIONS_AT_SUBJECT)
			{
				throw new Exception("Invalid category for a medication group: " + category);
			}
			this.AddNormalVariable(medicationGroup.EntityId, DataSetExportableEntityType.MEDICATION_GROUP, VariableType.NUMERIC,
				category, medicationGroup.Code, medicationGroup.Name, null);
		}

		/// <summary>
		/// Takes the variable type, code, name and parent entity id from the searcher entity. The
		/// parent entity id becomes the variable group id.
		/// </summary>
		public void AddNormalVariable(ISearcherEntity variable, DataSetExportableEntityType entityType, VariableGroupCategory category)
		{
			this.AddNormalVariable(variable.EntityId, entityType, variable.VariableType, category, variable.Code, variable.Name, variable.ParentEntityId);
		}

		/// <summary>
		/// Tries to copy the id as a calculated variable first, then as a recoded one. Normal
		/// variables have no copy path. The copy's DisplayOrderNew is raised by 0.1 (for example, 3
		/// becomes 3.1, and null stays null). ResetAllVariablesDisplayOrder then sorts with the
		/// type's own comparison and renumbers from 1.
		/// </summary>
		public void CopyVariable(int dataSetOutputVariableId)
		{
			DataSetOutputVariableBase copy = this.CopyCalculatedVariable(dataSetOutputVariableId) ?? this.CopyRecodedVariable(dataSetOutputVariableId);

			var outputVariable = copy.OutputVariable;
			outputVariable.DisplayOrderNew = outputVariable.DisplayOrderNew == null ? (decimal?)null : outputVariable.DisplayOrderNew + 0.1M;
			this.ResetAllVariablesDisplayOrder();
		}

		/// <summary>
		/// The new variable takes the next display order (highest plus one) and is registered in
		/// both the output list and the calculated dictionary under its own output variable id.
		/// </summary>
		public DataSetOutputVariableCalculated CreateCalculatedVariable()
		{
			DataSetOutputVariableCalculated ret = new DataSetOutputVariableCalculated(this._projectId, GetNextDisplayOrder(), this.UsesOutputIntervals);
			_dataSetOutputVariableList.Add(ret.OutputVariable);
			_calculatedVariables.Add(ret.OutputVariable.DataSetOutputVariableId, ret);

			return ret;
		}

		public DataSetOutputVariableRecoded CreateRecodedVariable(int variableId)
		{
			DataSetOutputVariableRecoded recodedVariable = new DataSetOutputVariableRecoded(this.ProjectId, variableId, this.GetNextDisplayOrder(), this.UsesOutputIntervals);
			this._dataSetOutputVariableList.Add(recodedVariable.OutputVariable);
			this._recodedVariables.Add(recodedVariable.OutputVariable.DataSetOutputVariableId, recodedVariable);
			return recodedVariable;
		}

		/// <summary>
		/// Returns the cached table unless forceQuery is set or nothing is cached yet. The field is
		/// assigned before MarkAllIncludedIntervals runs. Marking reaches back here through
		/// GetIntervalRow, so it gets the cached table and does not query again.
		/// </summary>
		public IntervalDataSet.IntervalDataTable GetAllIntervalsInProject(bool forceQuery)
		{
			if (_allIntervalsInProject != null && !forceQuery) { return _allIntervalsInProject; }

			// The group id decides whether project intervals or the group's output intervals are
			// loaded, and the rows come back with fresh IsIncluded values that the next line sets
			// again.
			_allIntervalsInProject = IntervalManager.SelectIntervalsOrOutputIntervals(_projectId, this._outputIntervalGroupId);
			this.MarkAllIncludedIntervals();

			return _allIntervalsInProject;
		}

		/// <summary>
		/// Checks the normal, calculated and recoded dictionaries in that order and returns the
		/// shared entity, or null if the id is in none of them.
		/// </summary>
		public DataSetOutputVariable GetDataSetOutputVariable(int outputVariableId)
		{
			DataSetOutputVariableNormal normalVariable;
			if (_normalVariables.TryGetValue(outputVariableId, out normalVariable))
			{
				return normalVariable.OutputVariable;
			}
			DataSetOutputVariableCalculated calculatedVariable;
			if (_calculatedVariables.TryGetValue(outputVariableId, out calculatedVariable))
			{
				return calculatedVariable.OutputVariable;
			}
			DataSetOutputVariableRecoded recodedVariable;
			if (_recodedVariables.TryGetValue(outputVariableId, out recodedVariable))
			{
				return recodedVariable.OutputVariable;
			}
			return null;
		}

		/// <summary>
		/// A linear scan that identifies a normal variable by its first input variable's entity id,
		/// type and category. It expects every normal variable to have at least one input variable.
		/// </summary>
		public DataSetOutputVariableNormal GetNormalVariable(int entityId, DataSetExportableEntityType entityType, VariableGroupCategory category)
		{
			foreach (DataSetOutputVariableNormal normalVariable in _normalVariables.Values)
			{
				DataSetInputVariable m = normalVariable.OutputVariable.DataSetInputVariableList[0];
				if (m.EntityId == entityId && m.EntityType == entityType && m.Category == category) { return normalVariable; }
			}
			return null;
		}

		/// <summary>
		/// Matches only VARIABLE or VARIABLE_GROUP entity types and ignores category. If the same
		/// entity is present under several categories, the first one found in the dictionary's
		/// enumeration order is returned.
		/// </summary>
		public DataSetOutputVariableNormal GetNormalVariable(int variableId)
		{
			foreach (DataSetOutputVariableNormal normalVariable in _normalVariables.Values)
			{
				DataSetInputVariable inputVariable = normalVariable.OutputVariable.DataSetInputVariableList[0];
				if (inputVariable.EntityId == variableId)
				{
					if (inputVariable.EntityType == DataSetExportableEntityType.VARIABLE || inputVariable.EntityType == DataSetExportableEntityType.VARIABLE_GROUP)
					{
						return normalVariable;
					}
				}
			}
			return null;
		}

		public DataSetOutputVariableCalculated GetCalculatedVariable(int outputVariableId)
		{
			DataSetOutputVariableCalculated calculatedVariable;
			_calculatedVariables.TryGetValue(outputVariableId, out calculatedVariable);
			return calculatedVariable;
		}

		public DataSetOutputVariableRecoded GetRecodedVariable(int outputVariableId)
		{
			DataSetOutputVariableRecoded recodedVariable;
			_recodedVariables.TryGetValue(outputVariableId, out recodedVariable);
			return recodedVariable;
		}

		public Nullable<int> GetNormalOutputVariableId(int entityId, DataSetExportableEntityType entityType, VariableGroupCategory category)
		{
			DataSetOutputVariableNormal normalVariable = this.GetNormalVariable(entityId, entityType, category);
			if (normalVariable == null) { return null; }
			return normalVariable.OutputVariable.DataSetOutputVariableId;
		}

		/// <summary>
		/// Throws if no matching variable exists. Removing the entity from the output list fires
		/// DataSetOutputVariableList_OnRemove, which queues it for deletion if it was already
		/// saved.
		/// </summary>
		public void RemoveNormalVariable(int entityId, DataSetExportableEntityType entityType, VariableGroupCategory category)
		{
			DataSetOutputVariableNormal variable = this.GetNormalVariable(entityId, entityType, category);
			if (variable == null) { throw new Exception("Could not find Variable with Id " + entityId + " of type " + entityType + " and category " + category); }
			_normalVariables.Remove(variable.OutputVariable.DataSetOutputVariableId);
			_dataSetOutputVariableList.Remove(variable.OutputVariable);
		}

		/// <summary>
		/// Adding the same entity, type and category twice does nothing. The new variable's display
		/// order is the current maximum plus one.
		/// </summary>
		private void AddNormalVariable(int entityId, DataSetExportableEntityType entityType, VariableType variableType, VariableGroupCategory category, String dataExportName, String displayName, Nullable<int> variableGroupId)
		{
			DataSetOutputVariableNormal variable = this.GetNormalVariable(entityId, entityType, category);
			if (variable != null) { return; }
			int displayOrder = this.GetNextDisplayOrder();
			variable = new DataSetOutputVariableNormal(this._projectId, entityId, entityType, displayOrder, dataExportName, displayName, variableType, category, variableGroupId, this.UsesOutputIntervals);
			_dataSetOutputVariableList.Add(variable.OutputVariable);
			_normalVariables.Add(variable.OutputVariable.DataSetOutputVariableId, variable);
		}

		/// <summary>
		/// Returns the display name of the variable that already uses the export name, compared
		/// with IsEqualIgnoreCase, or null if the name is free. The id argument is compared with
		/// DataSetOutputVariableId, so a variable can be excluded when checking its own rename.
		/// </summary>
		public string IsDataExportNameUsed(string dataExportName, Nullable<int> dataSetOutputVariableGroupIdToIgnore)
		{
			foreach (DataSetOutputVariableNormal normalVariable in _normalVariables.Values)
			{
				if (dataSetOutputVariableGroupIdToIgnore != null && normalVariable.OutputVariable.DataSetOutputVariableId == dataSetOutputVariableGroupIdToIgnore)
				{
					continue;
				}
				if (normalVariable.DataExportName.IsEqualIgnoreCase(dataExportName)) { return normalVariable.DisplayName; }
			}
			foreach (DataSetOutputVariableCalculated calculatedVariable in _calculatedVariables.Values)
			{
				if (dataSetOutputVariableGroupIdToIgnore != null && calculatedVariable.OutputVariable.DataSetOutputVariableId == dataSetOutputVariableGroupIdToIgnore)
				{
					continue;
				}
				if (calculatedVariable.OutputVariable.DataExportName.IsEqualIgnoreCase(dataExportName)) { return calculatedVariable.OutputVariable.DisplayName; }
			}
			foreach (DataSetOutputVariableRecoded recodedVariable in _recodedVariables.Values)
			{
				if (dataSetOutputVariableGroupIdToIgnore != null && recodedVariable.OutputVariable.DataSetOutputVariableId == dataSetOutputVariableGroupIdToIgnore)
				{
					continue;
				}
				if (recodedVariable.OutputVariable.DataExportName.IsEqualIgnoreCase(dataExportName)) { return recodedVariable.OutputVariable.DisplayName; }
			}
			return null;
		}

		/// <summary>
		/// Removing from the entity set queues a persisted variable for deletion through OnRemove.
		/// The if/else chain then drops the wrapper from whichever dictionary holds that id.
		/// </summary>
		public void RemoveDataSetOutputVariable(int dataSetOutputVariableId)
		{
			DataSetOutputVariable outputVariable = this.GetDataSetOutputVariable(dataSetOutputVariableId);
			this.DataSetOutputVariableList.Remove(outputVariable);

			if (_normalVariables.ContainsKey(dataSetOutputVariableId))
			{
				_normalVariables.Remove(dataSetOutputVariableId);
			}
			else if (_calculatedVariables.ContainsKey(dataSetOutputVariableId))
			{
				_calculatedVariables.Remove(dataSetOutputVariableId);
			}
			else if (_recodedVariables.ContainsKey(dataSetOutputVariableId))
			{
				_recodedVariables.Remove(dataSetOutputVariableId);
			}
		}

		/// <summary>
		/// An id that is not in the data set is ignored. For a persisted entry, removal puts it in
		/// the deleted list, where AddInterval can find it again.
		/// </summary>
		public void RemoveInterval(int intervalId)
		{
			DataSetInterval ret = this.GetDataSetInterval(intervalId);
			if (ret == null) { return; }
			this.DataSetIntervalList.Remove(ret);
			this.MarkOneIntervalAsIncluded(intervalId, false);
		}

		/// <summary>
		/// Sorts a copy of the output list with the type's own comparison, then fills a freshly
		/// built entity set in that order and numbers both DisplayOrder and DisplayOrderNew from 1.
		/// With three variables, the sorted ones get 1, 2 and 3.
		/// </summary>
		public void ResetAllVariablesDisplayOrder()
		{
			List<DataSetOutputVariable> collectionOfVariables = new List<DataSetOutputVariable>(this._dataSetOutputVariableList);
			collectionOfVariables.Sort();

			// A new set is built instead of removing the old entries, so OnRemove never fires and
			// no saved variable is queued for deletion just because it was reordered.
			this.CreateNewDataSetOutputVariableList();

			for (int i = 0; i < collectionOfVariables.Count; i++)
			{
				DataSetOutputVariable variable = collectionOfVariables[i];
				variable.DisplayOrder = i + 1;
				variable.DisplayOrderNew = i + 1;
				_dataSetOutputVariableList.Add(variable);
			}
		}

		/// <summary>
		/// The id must belong to one of the three dictionaries, because the looked-up entity is
		/// used without a null check.
		/// </summary>
		public void SetIncludeMissingValuesOnVariable(int outputVariableId, bool value)
		{
			DataSetOutputVariable outputVariable = this.GetDataSetOutputVariable(outputVariableId);
			outputVariable.IncludeMissingValues = value;
		}

		/// <summary>
		/// Returns null when the id is not calculated, which makes CopyVariable try the recoded
		/// dictionary. The clone gets its new id in ProcessNewOutputVariableClone before it is used
		/// as the dictionary key.
		/// </summary>
		private DataSetOutputVariableBase CopyCalculatedVariable(int outputVariableId)
		{
			DataSetOutputVariableCalculated calculatedVariable;
			if (_calculatedVariables.TryGetValue(outputVariableId, out calculatedVariable))
			{
				DataSetOutputVariableCalculated copy = calculatedVariable.Clone();
				this.ProcessNewOutputVariableClone(copy.OutputVariable);
				_calculatedVariables.Add(copy.OutputVariable.DataSetOutputVariableId, copy);
				return copy;
			}
			return null;
		}

		private DataSetOutputVariableBase CopyRecodedVariable(int outputVariableId)
		{
			DataSetOutputVariableRecoded recodedVariable;
			if (_recodedVariables.TryGetValue(outputVariableId, out recodedVariable))
			{
				DataSetOutputVariableRecoded copy = recodedVariable.Clone();
				this.ProcessNewOutputVariableClone(copy.OutputVariable);
				_recodedVariables.Add(copy.OutputVariable.DataSetOutputVariableId, copy);
				return copy;
			}
			return null;
		}

		/// <summary>
		/// Tries suffixes 0, 1, 2 and so on through AddSuffixToCode until IsDataExportNameUsed
		/// reports a free name. Example: if suffixes 0 and 1 are taken, suffix 2 is used. The copy
		/// is not yet in any dictionary, so it cannot clash with itself.
		/// </summary>
		private string GetDataExportNameForCopy(string currentDataExportName)
		{
			for (int i = 0; i < int.MaxValue; i++)
			{
				string newName = currentDataExportName.AddSuffixToCode(i.ToString());
				if (this.IsDataExportNameUsed(newName, null) == null) { return newName; }
			}
			return currentDataExportName;
		}

		/// <summary>
		/// Compares each entry's id in the current mode's id space and returns the first match, or
		/// null.
		/// </summary>
		private DataSetInterval GetDataSetInterval(int intervalId)
		{
			foreach (DataSetInterval dataSetInterval in DataSetIntervalList)
			{
				int currentIntervalId = (!this.UsesOutputIntervals) ? dataSetInterval.IntervalId.Value : dataSetInterval.OutputIntervalId.Value;
				if (currentIntervalId == intervalId) { return dataSetInterval; }
			}
			return null;
		}

		private IntervalDataSet.IntervalRow GetIntervalRow(int intervalId)
		{
			IntervalDataSet.IntervalDataTable source = this.GetAllIntervalsInProject(false);
			// Single throws when the id matches no row, or more than one row, of the cached
			// project table.
			return source.Where(i => i.IntervalId == intervalId).Single();
		}

		/// <summary>
		/// Works like GetDataExportNameForCopy, but for display names, using AddSuffixToName and
		/// IsNameUsed.
		/// </summary>
		private string GetVariableNameForCopy(string currentName)
		{
			for (int i = 0; i < int.MaxValue; i++)
			{
				string newName = currentName.AddSuffixToName(i.ToString());
				if (!this.IsNameUsed(newName)) { return newName; }
			}
			return currentName;
		}

		/// <summary>
		/// Returns 1 for an empty list, otherwise the highest DisplayOrder plus one. Orders 1, 2
		/// and 5 give 6. Gaps are not filled.
		/// </summary>
		private int GetNextDisplayOrder()
		{
			if (_dataSetOutputVariableList.Count == 0) { return 1; }
			return _dataSetOutputVariableList.Max(e => e.DisplayOrder) + 1;
		}

		/// <summary>
		/// Checks display names case-insensitively across all three wrapper dictionaries, so a
		/// copied name cannot repeat one of any kind.
		/// </summary>
		private bool IsNameUsed(string name)
		{
			foreach (DataSetOutputVariableNormal variable in _normalVariables.Values)
			{
				if (variable.DisplayName.IsEqualIgnoreCase(name)) { return true; }
			}
			foreach (DataSetOutputVariableCalculated calculatedVariable in _calculatedVariables.Values)
			{
				if (calculatedVariable.OutputVariable.DisplayName.IsEqualIgnoreCase(name)) { return true; }
			}
			foreach (DataSetOutputVariableRecoded recodedVariable in _recodedVariables.Values)
			{
				if (recodedVariable.OutputVariable.DisplayName.IsEqualIgnoreCase(name)) { return true; }
			}
			return false;
		}

		/// <summary>
		/// Marks every current entry after the table has been reloaded. An entry whose id is
		/// missing from the new table makes GetIntervalRow throw.
		/// </summary>
		private void MarkAllIncludedIntervals()
		{
			foreach (DataSetInterval dataSetInterval in this.DataSetIntervalList)
			{
				int intervalId = !this.UsesOutputIntervals ? dataSetInterval.IntervalId.Value : dataSetInterval.OutputIntervalId.Value;
				this.MarkOneIntervalAsIncluded(intervalId, true);
			}
		}

		/// <summary>
		/// The flag is written onto the cached table row, so it is lost on the next forced reload
		/// unless MarkAllIncludedIntervals sets it again.
		/// </summary>
		private void MarkOneIntervalAsIncluded(int intervalId, bool isIncluded)
		{
			IntervalDataSet.IntervalRow intervalRow = GetIntervalRow(intervalId);
			intervalRow.IsIncluded = isIncluded;
		}

		/// <summary>
		/// Runs on the original with the clone as its argument. The clone's dictionaries are still
		/// the original's objects after MemberwiseClone, so they are replaced first. Each cloned
		/// output entity is then looked up by id in the original's dictionaries, and the cloned
		/// wrapper is pointed at the clone's own entity. Entities whose id is in no dictionary get
		/// no wrapper.
		/// </summary>
		private void PostCloneProcessing(DataSet clonedObject)
		{
			clonedObject._normalVariables = new Dictionary<int, DataSetOutputVariableNormal>();
			clonedObject._calculatedVariables = new Dictionary<int, DataSetOutputVariableCalculated>();
			clonedObject._recodedVariables = new Dictionary<int, DataSetOutputVariableRecoded>();

			foreach (DataSetOutputVariable outputVariable in clonedObject.DataSetOutputVariableList)
			{
				int outputVariableId = outputVariable.DataSetOutputVariableId;
				DataSetOutputVariableNormal normalVariable;
				if (this._normalVariables.TryGetValue(outputVariableId, out normalVariable))
				{
					DataSetOutputVariableNormal normalVariableClone = normalVariable.Clone();
					normalVariableClone.OutputVariable = outputVariable;
					// Remove before Add keeps Add from throwing if the id is already present.
					clonedObject._normalVariables.Remove(outputVariableId);
					clonedObject._normalVariables.Add(outputVariableId, normalVariableClone);
				}
				else
				{
					DataSetOutputVariableCalculated calculatedVariable;
					if (this._calculatedVariables.TryGetValue(outputVariableId, out calculatedVariable))
					{
						DataSetOutputVariableCalculated calculatedVariableClone = calculatedVariable.Clone();
						calculatedVariableClone.OutputVariable = outputVariable;
						clonedObject._calculatedVariables.Remove(outputVariableId);
						clonedObject._calculatedVariables.Add(outputVariableId, calculatedVariableClone);
					}
					else
					{
						DataSetOutputVariableRecoded recodedVariable;
						if (this._recodedVariables.TryGetValue(outputVariableId, out recodedVariable))
						{
							DataSetOutputVariableRecoded recodedVariableClone = recodedVariable.Clone();
							recodedVariableClone.OutputVariable = outputVariable;
							clonedObject._recodedVariables.Remove(outputVariableId);
							clonedObject._recodedVariables.Add(outputVariableId, recodedVariableClone);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gives the copy a new id from EntityIdManager and unique export and display names. It
		/// then marks it as new and clears its change state, so it is saved as an insert, and adds
		/// it to the list, where OnAdd sets its DataSetId.
		/// </summary>
		private void ProcessNewOutputVariableClone(DataSetOutputVariable outputVariableClone)
		{
			outputVariableClone.DataSetOutputVariableId = EntityIdManager.GetNextIdIfNecessary(0);
			outputVariableClone.DataExportName = this.GetDataExportNameForCopy(outputVariableClone.DataExportName);
			outputVariableClone.DisplayName = this.GetVariableNameForCopy(outputVariableClone.DisplayName);

			outputVariableClone.MarkAsNew();
			outputVariableClone.Reset();

			_dataSetOutputVariableList.Add(outputVariableClone);
		}

		/// <summary>
		/// Runs before the group id field changes, so intervals are cleared with the old mode's ids
		/// and the old table.
		/// </summary>
		private void OnOutputIntervalGroupIdChanging()
		{
			this.ClearIntervals();
		}

		/// <summary>
		/// Forces a reload so the cached table matches the new group. The intervals were cleared
		/// just before, so nothing is marked as included.
		/// </summary>
		private void OnOutputIntervalGroupIdChanged()
		{
			this.GetAllIntervalsInProject(true);
		}

		/// <summary>
		/// Attaches a loaded child to its output variable through the dictionaries, so these must
		/// already be filled (see ReloadOutputVariableDictionaries).
		/// </summary>
		internal void AddInputVariableToOutputVariable(DataSetInputVariable inputVariable)
		{
			DataSetOutputVariable outputVariable = GetDataSetOutputVariable(inputVariable.DataSetOutputVariableId);
			outputVariable.DataSetInputVariableList.Add(inputVariable);
		}

		internal void AddRecodedValueToOutputVariable(RecodedVariableValue recodedValue)
		{
			DataSetOutputVariable outputVariable = GetDataSetOutputVariable(recodedValue.DataSetOutputVariableId);
			outputVariable.RecodedVariableValueList.Add(recodedValue);
		}

		internal void PostSaveProcessing()
		{
			this.ReloadOutputVariableDictionaries();
		}

		private void OnLoaded()
		{
			this.ReloadOutputVariableDictionaries();
		}

		/// <summary>
		/// Discards all wrappers and builds new ones from the output list according to
		/// OutputVariableTypeId. Ids 1 and 3 become calculated, 2 becomes recoded, and 0 and 4
		/// become normal. Any other value gets no wrapper, so that entity cannot be found by any
		/// lookup. A duplicate DataSetOutputVariableId makes Add throw.
		/// </summary>
		private void ReloadOutputVariableDictionaries()
		{
			_calculatedVariables.Clear();
			_recodedVariables.Clear();
			_normalVariables.Clear();

			foreach (DataSetOutputVariable outputVariable in _dataSetOutputVariableList)
			{
				int outputVariableId = outputVariable.DataSetOutputVariableId;
				switch (outputVariable.OutputVariableTypeId)
				{
					case 1:
					case 3:
						_calculatedVariables.Add(outputVariableId, new DataSetOutputVariableCalculated(outputVariable, this._projectId, this.UsesOutputIntervals));
						break;
					case 2:
						_recodedVariables.Add(outputVariableId, new DataSetOutputVariableRecoded(outputVariable, this.ProjectId, this.UsesOutputIntervals));
						break;
					case 0:
					case 4:
						DataSetOutputVariableNormal normalVariable = new DataSetOutputVariableNormal(outputVariable, this.ProjectId, this.UsesOutputIntervals);
						_normalVariables.Add(outputVariableId, normalVariable);
						break;
				}
			}
		}

		/// <summary>
		/// Gives one shared ClassMetadata instance describing the mapped columns.
		/// </summary>
		public ClassMetadata Metadata
		{
			get
			{
				return ClassMetadata.Instance;
			}
		}

		public override Type GetEntityType()
		{
			return _type;
		}

		//variables to manage the collections withtout query to Database
		private IDictionary<int, DataSetOutputVariableNormal> _normalVariables = new Dictionary<int, DataSetOutputVariableNormal>();
		private IDictionary<int, DataSetOutputVariableCalculated> _calculatedVariables = new Dictionary<int, DataSetOutputVariableCalculated>();
		private IDictionary<int, DataSetOutputVariableRecoded> _recodedVariables = new Dictionary<int, DataSetOutputVariableRecoded>();

		//delete list for this class related objects
		private List<DataSetInterval> _deletedDataSetIntervalList = new List<DataSetInterval>();
		private List<DataSetOutputVariable> _deletedDataSetOutputVariableList = new List<DataSetOutputVariable>();

		[System.Diagnostics.DebuggerStepThrough]
		public DataSet()
		{
			// The callbacks are bound to this instance, which is why Clone must create new sets on
			// the clone instead of keeping the copied ones.
			_dataSetIntervalList = new EntitySet<DataSetInterval>(DataSetIntervalList_OnAdd, DataSetIntervalList_OnRemove);
			_dataSetOutputVariableList = new EntitySet<DataSetOutputVariable>(DataSetOutputVariableList_OnAdd, DataSetOutputVariableList_OnRemove);
		}

		/// <summary>
		/// A null row version means the database has never stamped this row, so it is treated as an
		/// insert.
		/// </summary>
		public Boolean IsInsert() { return (_rowVersion == null); }

		/// <summary>
		/// Clears the row version here and on every child, so the whole graph is treated as new.
		/// </summary>
		public void MarkAsNew()
		{
			this._rowVersion = null;
			foreach (DataSetInterval dataSetInterval in this._dataSetIntervalList)
			{
				dataSetInterval.MarkAsNew();
			}
			foreach (DataSetOutputVariable dataSetOutputVariable in this._dataSetOutputVariableList)
			{
				dataSetOutputVariable.MarkAsNew();
			}
		}

		/// <summary>
		/// Clears the modified flag and both deleted lists, and resets each child.
		/// </summary>
		public void Reset()
		{
			this.IsModified = false;
			this._deletedDataSetIntervalList.Clear();
			foreach (DataSetInterval dataSetInterval in this._dataSetIntervalList)
			{
				dataSetInterval.Reset();
			}
			this._deletedDataSetOutputVariableList.Clear();
			foreach (DataSetOutputVariable dataSetOutputVariable in this._dataSetOutputVariableList)
			{
				dataSetOutputVariable.Reset();
			}
		}

		/// <summary>
		/// MemberwiseClone copies references, so the deleted lists are copied into new lists. New
		/// entity sets are created on the clone so its callbacks point at the clone, and each child
		/// is cloned into them. PostCloneProcessing then rebuilds the wrapper dictionaries around
		/// the cloned children.
		/// </summary>
		public DataSet Clone()
		{
			DataSet clone = (DataSet)this.MemberwiseClone();
			// The interval table is loaded again on demand and marked from the clone's own intervals.
			clone._allIntervalsInProject = null;
			clone._deletedDataSetIntervalList = new List<DataSetInterval>(this._deletedDataSetIntervalList);
			clone.CreateNewDataSetIntervalList();
			foreach (DataSetInterval dataSetInterval in this.DataSetIntervalList)
			{
				// Adding through the clone's set fires the clone's OnAdd, which gives each child
				// the clone's DataSetId.
				clone.DataSetIntervalList.Add(dataSetInterval.Clone());
			}
			clone._deletedDataSetOutputVariableList = new List<DataSetOutputVariable>(this._deletedDataSetOutputVariableList);
			clone.CreateNewDataSetOutputVariableList();
			foreach (DataSetOutputVariable dataSetOutputVariable in this.DataSetOutputVariableList)
			{
				clone.DataSetOutputVariableList.Add(dataSetOutputVariable.Clone());
			}
			this.PostCloneProcessing(clone);
			return clone;
		}

		#region Columns

		/// <summary>
		/// Database-generated identity primary key. A change through this setter is passed on to
		/// all children.
		/// </summary>
		[Column(Name = "DataSetId", Storage = "_dataSetId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
		public int DataSetId
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return this._dataSetId; }
			set
			{
				if (this._dataSetId != value)
				{
					this.OnPropertyChanging("DataSetId");
					this._dataSetId = value;
					// LINQ to SQL writes through the Storage field, so this pass to the children
					// runs only when code calls the setter.
					this.UpdateChildrensPrimaryKey();
					this.OnPropertyChanged("DataSetId");
				}
			}
		}

		[Column(Name = "ProjectId", Storage = "_projectId", DbType = "int NOT NULL", CanBeNull = false)]
		public int ProjectId
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return this._projectId; }
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				if (this._projectId != value)
				{
					this.OnPropertyChanging("ProjectId");
					this._projectId = value;
					this.OnPropertyChanged("ProjectId");
				}
			}
		}

		[Column(Name = "FilterId", Storage = "_filterId", DbType = "int")]
		public Nullable<int> FilterId
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return this._filterId; }
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				if (this._filterId != value)
				{
					this.OnPropertyChanging("FilterId");
					this._filterId = value;
					this.OnPropertyChanged("FilterId");
				}
			}
		}

		/// <summary>
		/// Changing the group clears the included intervals under the old mode, stores the new id,
		/// and reloads the interval table for the new mode. Setting the same value does nothing.
		/// </summary>
		[Column(Name = "OutputIntervalGroupId", Storage = "_outputIntervalGroupId", DbType = "int")]
		public Nullable<int> OutputIntervalGroupId
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return this._outputIntervalGroupId; }
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				if (this._outputIntervalGroupId != value)
				{
					this.OnOutputIntervalGroupIdChanging();
					this.OnPropertyChanging("OutputIntervalGroupId");
					this._outputIntervalGroupId = value;
					this.OnPropertyChanged("OutputIntervalGroupId");
					this.OnOutputIntervalGroupIdChanged();
				}
			}
		}

		[Column(Name = "WorkspaceId", Storage = "_workspaceId", DbType = "int")]
		public Nullable<int> WorkspaceId
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return this._workspaceId; }
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				if (this._workspaceId != value)
				{
					this.OnPropertyChanging("WorkspaceId");
					this._workspaceId = value;
					this.OnPropertyChanged("WorkspaceId");
				}
			}
		}

		[Column(Name = "IsForAllFixedIntervals", Storage = "_isForAllFixedIntervals", DbType = "tinyint NOT NULL", CanBeNull = false)]
		public bool IsForAllFixedIntervals
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return this._isForAllFixedIntervals; }
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				if (this._isForAllFixedIntervals != value)
				{
					this.OnPropertyChanging("IsForAllFixedIntervals");
					this._isForAllFixedIntervals = value;
					this.OnPropertyChanged("IsForAllFixedIntervals");
				}
			}
		}

		[Column(Name = "DataSetName", Storage = "_dataSetName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
		public string DataSetName
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return this._dataSetName; }
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				// The value is normalized with TrimAndNullOutEmptyString before the comparison, so
				// a value that differs only in what that normalization removes raises no change
				// notification.
				value = value.TrimAndNullOutEmptyString();
				if (this._dataSetName != value)
				{
					this.OnPropertyChanging("DataSetName");
					this._dataSetName = value;
					this.OnPropertyChanged("DataSetName");
				}
			}
		}

		[Column(Name = "Description", Storage = "_description", DbType = "varchar(500)")]
		public string Description
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return this._description; }
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				value = value.TrimAndNullOutEmptyString();
				if (this._description != value)
				{
					this.OnPropertyChanging("Description");
					this._description = value;
					this.OnPropertyChanged("Description");
				}
			}
		}

		[Column(Name = "IncludeOnlyEnrolledSubjects", Storage = "_includeOnlyEnrolledSubjects", DbType = "tinyint NOT NULL", CanBeNull = false)]
		public bool IncludeOnlyEnrolledSubjects
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return this._includeOnlyEnrolledSubjects; }
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				if (this._includeOnlyEnrolledSubjects != value)
				{
					this.OnPropertyChanging("IncludeOnlyEnrolledSubjects");
					this._includeOnlyEnrolledSubjects = value;
					this.OnPropertyChanged("IncludeOnlyEnrolledSubjects");
				}
			}
		}

		/// <summary>
		/// Database-generated timestamp used for optimistic concurrency. IsInsert and MarkAsNew
		/// treat null as not yet saved.
		/// </summary>
		[Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false)]
		private System.Data.Linq.Binary _rowVersion;

		/// <summary>
		/// Keeps the foreign key of every interval and output variable child equal to this data
		/// set's id.
		/// </summary>
		private void UpdateChildrensPrimaryKey()
		{
			foreach (DataSetInterval entity in this.DataSetIntervalList)
			{
				entity.DataSetId = this.DataSetId;
			}
			foreach (DataSetOutputVariable entity in this.DataSetOutputVariableList)
			{
				entity.DataSetId = this.DataSetId;
			}
		}

		#endregion Columns

		#region Children

		//children accessors
		private void CreateNewDataSetIntervalList() { _dataSetIntervalList = new EntitySet<DataSetInterval>(DataSetIntervalList_OnAdd, DataSetIntervalList_OnRemove); }

		private EntitySet<DataSetInterval> _dataSetIntervalList;

		[Association(Name = "FK_DataSetInterval_DataSet", Storage = "_dataSetIntervalList", ThisKey = "DataSetId", OtherKey = "DataSetId")]
		public EntitySet<DataSetInterval> DataSetIntervalList
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return this._dataSetIntervalList; }
			[System.Diagnostics.DebuggerNonUserCode()]
			set { this._dataSetIntervalList.Assign(value); }
		}

		//delete accessor
		internal List<DataSetInterval> DeletedDataSetIntervalList { get { return this._deletedDataSetIntervalList; } }

		[System.Diagnostics.DebuggerStepThrough]
		private void DataSetIntervalList_OnAdd(DataSetInterval entity) { entity.DataSetId = this._dataSetId; }

		[System.Diagnostics.DebuggerStepThrough]
		private void DataSetIntervalList_OnRemove(DataSetInterval entity) { if (!entity.IsInsert()) _deletedDataSetIntervalList.Add(entity); }
		private void CreateNewDataSetOutputVariableList() { _dataSetOutputVariableList = new EntitySet<DataSetOutputVariable>(DataSetOutputVariableList_OnAdd, DataSetOutputVariableList_OnRemove); }

		private EntitySet<DataSetOutputVariable> _dataSetOutputVariableList;

		[Association(Name = "FK_DataSetOutputVariable_DataSet", Storage = "_dataSetOutputVariableList", ThisKey = "DataSetId", OtherKey = "DataSetId")]
		public EntitySet<DataSetOutputVariable> DataSetOutputVariableList
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return this._dataSetOutputVariableList; }
			[System.Diagnostics.DebuggerNonUserCode()]
			set { this._dataSetOutputVariableList.Assign(value); }
		}

		//delete accessor
		internal List<DataSetOutputVariable> DeletedDataSetOutputVariableList { get { return this._deletedDataSetOutputVariableList; } }

		[System.Diagnostics.DebuggerStepThrough]
		private void DataSetOutputVariableList_OnAdd(DataSetOutputVariable entity) { entity.DataSetId = this._dataSetId; }

		[System.Diagnostics.DebuggerStepThrough]
		private void DataSetOutputVariableList_OnRemove(DataSetOutputVariable entity) { if (!entity.IsInsert()) _deletedDataSetOutputVariableList.Add(entity); }

		#endregion Children

		//type calculated in constructor
		private static readonly Type _type = typeof(DataSet);

		/// <summary>
		/// Singleton describing each mapped column. The flag is true exactly where the column is
		/// NOT NULL, and the number matches the varchar length (80 and 500).
		/// </summary>
		public class ClassMetadata
		{
			private ClassMetadata() { }

			private static readonly ClassMetadata _instance = new ClassMetadata();

			public static ClassMetadata Instance
			{
				get
				{
					return ClassMetadata._instance;
				}
			}

			public PropertyMetadata DataSetId = new PropertyMetadata("DataSetId", true, null, typeof(int));
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int));
			public PropertyMetadata FilterId = new PropertyMetadata("FilterId", false, null, typeof(int));
			public PropertyMetadata OutputIntervalGroupId = new PropertyMetadata("OutputIntervalGroupId", false, null, typeof(int));
			public PropertyMetadata WorkspaceId = new PropertyMetadata("WorkspaceId", false, null, typeof(int));
			public PropertyMetadata IsForAllFixedIntervals = new PropertyMetadata("IsForAllFixedIntervals", true, null, typeof(bool));
			public PropertyMetadata DataSetName = new PropertyMetadata("DataSetName", true, 80, typeof(string));
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
			public PropertyMetadata IncludeOnlyEnrolledSubjects = new PropertyMetadata("IncludeOnlyEnrolledSubjects", true, null, typeof(bool));
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(byte[]));
		}
	}
}
