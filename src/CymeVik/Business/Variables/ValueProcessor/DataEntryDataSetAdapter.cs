/*
 * Wraps a typed variable data-entry DataSet so callers can read and write variable values,
 * not-collected markers and per-group completion statuses for one project, subject and optional
 * encounter. Values for variables that are not rows of the dataset's Variable table are kept in a
 * separate dictionary, and reads and writes check that dictionary first. Writes go through
 * ProcessSettingVariableValue, which turns each change into DataRow states (Added, Modified,
 * Deleted) so the dataset's change tracking records it, and which undoes changes that land in
 * signed groups. Not-collected state is kept as HiddenVariable rows per variable and as a
 * NotCollected status per group. CalculateVariableGroupDataEntryStatus reads both, plus the stored
 * values, to derive each group's status, so it belongs after values and markers have been set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using CymeVik.Business.Documents;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Variables.ValueProcessor
{
    public class DataEntryDataSetAdapter : IVariablePanelItemProvider, IVariablePanelValueProvider
    {
        /// <summary>
        /// Documents attached through SetVariableDocumentValue, at most one per variable id;
        /// cleared only by FlushDocuments.
        /// </summary>
        private readonly IList<DataEntryDocument> _documentInfo = new List<DataEntryDocument>();
        /// <summary>
        /// Values for variables handled outside DataSet.Variable; when a key is present here,
        /// GetVariableValue and SetVariableValue use this entry instead of a VariableValue row, and
        /// GetVariableValues lets it win over a row with the same id.
        /// </summary>
        private IDictionary<int, string> _externalVariableValues;
        /// <summary>
        /// Ids of signed groups where a value change was rolled back;
        /// CalculateVariableGroupDataEntryStatus forces these to Unknown on every run, even when
        /// they are outside the requested set.
        /// </summary>
        private readonly HashSet<int> _signedVariableGroupsToStayUnknown = new HashSet<int>();
        private HashSet<int> _subjectDataEnteredVariableGroupIds;
        /// <summary>
        /// One wrapper per group id, built on first use and reused for the life of this instance.
        /// </summary>
        private readonly IDictionary<int, IVariableGroupExt> _variableGroupCache = new Dictionary<int, IVariableGroupExt>();

        public Dictionary<string, VariableExpression> Expressions { get; } = new Dictionary<string, VariableExpression>();
        public VariableDataEntryDataSet DataSet { get; }
        private int? EncounterId { get; }
        public int? ProjectId { get; }
        private int? SubjectId { get; }

        /// <summary>
        /// Group ids whose rows allow subjects to enter data, computed on the first read and
        /// cached, so groups added to DataSet.VariableGroup afterwards are not reflected.
        /// </summary>
        public HashSet<int> SubjectDataEnteredVariableGroupIds
        {
            get
            {
                if (_subjectDataEnteredVariableGroupIds == null)
                {
                    HashSet<int> variableGroupIds = new HashSet<int>();
                    foreach (VariableDataEntryDataSet.VariableGroupRow row in DataSet.VariableGroup)
                    {
                        if (row.AllowSubjectsToEnterData)
                        {
                            variableGroupIds.Add(row.VariableGroupId);
                        }
                    }
                    _subjectDataEnteredVariableGroupIds = variableGroupIds;
                }
                return _subjectDataEnteredVariableGroupIds;
            }
        }

        #region Constructors

        /// <summary>
        /// Leaves EncounterId null and sets no external values, so status and hidden-variable rows
        /// created later carry no encounter id.
        /// </summary>
        public DataEntryDataSetAdapter(int projectId, int? subjectId, VariableDataEntryDataSet dataSet)
        {
            ProjectId = projectId;
            SubjectId = subjectId;

            DataSet = dataSet;

            // Runs after DataSet is assigned, because it reads the HiddenVariable and
            // VariableGroupStatus tables.
            RemoveHiddenVariablesForUnknownVariableGroups();
        }

        /// <summary>
        /// Takes the caller's dictionary as is, so later writes through SetVariableValue change
        /// that same dictionary object until a write replaces it with a new one.
        /// </summary>
        public DataEntryDataSetAdapter(int projectId, int subjectId, int? encounterId, VariableDataEntryDataSet dataSet, IDictionary<int, string> externalVariableValues)
        {
            ProjectId = projectId;
            SubjectId = subjectId;
            EncounterId = encounterId;
            DataSet = dataSet;

            _externalVariableValues = externalVariableValues;

            RemoveHiddenVariablesForUnknownVariableGroups();
        }

        /// <summary>
        /// Marks for deletion every live HiddenVariable row whose group has a non-deleted status
        /// row set to Unknown, so variables in groups with unknown status start out as collected.
        /// </summary>
        private void RemoveHiddenVariablesForUnknownVariableGroups()
        {
            // Returns early when there are no hidden rows, so the status table is never scanned.
            if (DataSet.HiddenVariable.Count == 0) return;

            IEnumerable<VariableDataEntryDataSet.VariableGroupStatusRow> variableGroupStatusRows =
                DataSet.VariableGroupStatus
                    .Where(s => s.RowState != DataRowState.Deleted && s.DataCompletionStatusId == (int)DataCompletionStatus.Unknown);

            if (!variableGroupStatusRows.Any()) return;

            HashSet<int> unknownVariableGroupIds =
                variableGroupStatusRows.ToHashSet(vg => vg.VariableGroupId);

            // Iterates over a ToList snapshot because Delete on an Added row removes it from the
            // table, which would break a live enumeration.
            foreach (VariableDataEntryDataSet.HiddenVariableRow hiddenVariable in DataSet.HiddenVariable.ToList())
            {
                // Deleted and Detached rows are skipped, since calling Delete on them again gives
                // nothing new.
                if (hiddenVariable.RowState != DataRowState.Deleted && hiddenVariable.RowState != DataRowState.Detached &&
                    unknownVariableGroupIds.Contains(hiddenVariable.VariableGroupId))
                {
                    hiddenVariable.Delete();
                }
            }
        }

        #endregion

        //The IDictionary, externalVariableValues, needs to be created every time because we could have old data here.  If there was data in it and a field was cleared with an
        //  external calculation, then we need a space in the dictionary so the value could be cleared.  If you don't do this, then that field stays with the old data.  It should be cleared
        //  after the calculation, but isn't.  The calculation for this one variable is now fixed, but will it remain this way for all possible variables that an external calc uses for updates?
        public void AddNotCollectedVariable(int variableId)
        {
            // The filter deliberately includes Deleted rows, so a hidden row that was removed
            // earlier is found and revived instead of having a second row with the same key added.
            string selectText = "VariableId=" + variableId;
            DataRow[] variableRows = DataSet.HiddenVariable.Select(selectText, "", DataViewRowState.Unchanged | DataViewRowState.Added | DataViewRowState.Deleted);

            if (variableRows.Length == 0)
            {
                // Variables or groups unknown to the dataset are ignored silently, with no row
                // added.
                VariableDataEntryDataSet.VariableRow variableRow = DataSet.Variable.FindByVariableId(variableId);
                if (variableRow == null)
                {
                    return;
                }

                VariableDataEntryDataSet.VariableGroupRow variableGroupRow = DataSet.VariableGroup.FindByVariableGroupId(variableRow.VariableGroupId);
                if (variableGroupRow == null)
                {
                    return;
                }

                // The new row copies the context ids that are set, plus the group and category
                // taken from the variable's group row.
                VariableDataEntryDataSet.HiddenVariableRow hiddenVariableRow = DataSet.HiddenVariable.NewHiddenVariableRow();
                if (ProjectId != null)
                {
                    hiddenVariableRow.ProjectId = ProjectId.Value;
                }
                if (SubjectId != null)
                {
                    hiddenVariableRow.SubjectId = SubjectId.Value;
                }
                if (EncounterId != null)
                {
                    hiddenVariableRow.EncounterId = EncounterId.Value;
                }
                hiddenVariableRow.VariableGroupId = variableRow.VariableGroupId;
                hiddenVariableRow.CategoryId = variableGroupRow.CategoryId;
                hiddenVariableRow.VariableId = variableId;
                DataSet.HiddenVariable.AddHiddenVariableRow(hiddenVariableRow);
            }
            else if (variableRows[0].RowState == DataRowState.Deleted)
            {
                variableRows[0].RejectChanges(); //Just in case this variable was removed and then it is added again we need to accept it
            }
        }

        /// <summary>
        /// Marks a whole group as not collected by setting its status row, creating the row first
        /// when it is missing; when the group does not exist in the dataset, CreateNewStatusRow
        /// returns null and nothing changes.
        /// </summary>
        public void AddNotCollectedVariableGroup(int variableGroupId)
        {
            VariableDataEntryDataSet.VariableGroupStatusRow variableGroupStatusRow = DataSet.VariableGroupStatus.FindByVariableGroupId(variableGroupId);
            if (variableGroupStatusRow == null)
            {
                variableGroupStatusRow = CreateNewStatusRow(DataSet, variableGroupId);
            }
            if (variableGroupStatusRow != null)
            {
                variableGroupStatusRow.DataCompletionStatusId = (int)DataCompletionStatus.NotCollected;
            }
        }

        /// <summary>
        /// Calculates and sets the completion status for each variable group for a specific validValueSet if any variables were set.
        /// If no variables have been set yet, then their are set to unknown.
        /// </summary>
        /// <param name="variableGroupIdsToCalculate">If null, all variale groups are calculated</param>
        public void CalculateVariableGroupDataEntryStatus(HashSet<int> variableGroupIdsToCalculate)
        {
            // Example: a group where required variable A is empty and optional variable B has a
            // value ends with hasData and hasRequiredNullData both true, so its status is
            // Incomplete. With no values and no required variables it is NoDataAndComplete.
            foreach (VariableDataEntryDataSet.VariableGroupRow variableGroupRow in DataSet.VariableGroup.Rows)
            {
                VariableDataEntryDataSet.VariableGroupStatusRow variableGroupStatusRow =
                    DataSet.VariableGroupStatus.FindByVariableGroupId(variableGroupRow.VariableGroupId);

                // This check runs before the filter on variableGroupIdsToCalculate, so signed
                // groups whose changes were rolled back are reset to Unknown even when a caller
                // asks for other groups only.
                if (_signedVariableGroupsToStayUnknown.Contains(variableGroupRow.VariableGroupId))
                {
                    SetDataCompletionStatus(variableGroupStatusRow, DataCompletionStatus.Unknown);
                    continue;
                }
                //if variableGroupIdsToCalculate is null, then we are calculating them all otherwise we need to check to see that the group should be calculated.
                if (variableGroupIdsToCalculate != null && !variableGroupIdsToCalculate.Contains(variableGroupRow.VariableGroupId))
                {
                    continue;
                }

                // A missing status row is created on demand; the result is null only when the
                // group row itself cannot be found, and that group is then skipped.
                if (variableGroupStatusRow == null)
                {
                    variableGroupStatusRow = CreateNewStatusRow(DataSet, variableGroupRow.VariableGroupId);
                }

                if (variableGroupStatusRow == null)
                {
                    continue;
                }

                // A group marked NotCollected keeps that status, and its variables are not
                // inspected.
                if (IsVariableGroupNotCollected(variableGroupStatusRow.VariableGroupId))
                {
                    SetDataCompletionStatus(variableGroupStatusRow, DataCompletionStatus.NotCollected);
                    continue;
                }

                IVariableGroupExt variableGroup = GetVariableGroup(variableGroupRow);
                bool hasData = false;
                bool hasRequiredNullData = false;

                foreach (IVariableExt variable in variableGroup.Variables)
                {
                    bool isRequired = variable.RequiredType == RequiredType.YesValueCanBeNull ||
                                      variable.RequiredType == RequiredType.YesValueCanNotBeNull;
                    // Once any value has been found, optional variables cannot change the outcome,
                    // so only required ones are still checked.
                    if (!isRequired && hasData)
                    {
                        continue;
                    }

                    // Hidden (not-collected) variables count neither as data nor as missing
                    // required data.
                    if (!IsVariableNotCollected(variable.VariableId))
                    {
                        if (!VariableDataEntryDataSetUtils.HasValue(DataSet, variable.VariableId))
                        {
                            if (isRequired)
                            {
                                hasRequiredNullData = true;
                            }
                        }
                        else
                        {
                            hasData = true;
                        }
                        // With both flags set the result is already fixed at Incomplete, so the
                        // scan stops early.
                        if (hasRequiredNullData && hasData)
                        {
                            break;
                        }
                    }
                }

                DataCompletionStatus status;

                if (!hasData && !hasRequiredNullData)
                {
                    status = DataCompletionStatus.NoDataAndComplete;
                }
                else if (!hasData && hasRequiredNullData)
                {
                    status = DataCompletionStatus.NoDataAndIncomplete;
                }
                else if (hasRequiredNullData)
                {
                    status = DataCompletionStatus.Incomplete;
                }
                else
                {
                    status = DataCompletionStatus.Complete;
                }

                SetDataCompletionStatus(variableGroupStatusRow, status);
            }
        }

        /// <summary>
        /// Gives checkbox variables that have a default their default value when their current
        /// value is empty. It reads through GetVariableValue, so an external value counts as the
        /// current value.
        /// </summary>
        public void EnsureCheckboxesHaveValue()
        {
            foreach (VariableDataEntryDataSet.VariableRow row in DataSet.Variable)
            {
                VariableType variableType = VariableType.GetByInt(row.VariableTypeId);
                if (variableType == VariableType.Checkbox && !row.IsDefaultValueNull())
                {
                    string value = GetVariableValue(row.VariableId, variableType);
                    if (string.IsNullOrEmpty(value))
                    {
                        SetVariableValue(row.VariableId, row.DefaultValue);
                    }
                }
            }
        }

        /// <summary>
        /// Drops every attached document entry; the values already written for those variables stay
        /// in the dataset.
        /// </summary>
        public void FlushDocuments()
        {
            _documentInfo.Clear();
        }

        /// <summary>
        /// Throws when the variable id is not in DataSet.Variable, because the lookup result is not
        /// checked for null.
        /// </summary>
        public bool DoesVariableNeedChangeReason(int variableId)
        {
            //pretty much a duplicate of IVariableExt.GetChangeReasonRequired without having to retrieve the IVariableExt
            return DataSet.Variable.FindByVariableId(variableId).UseChangeReason;
        }

        /// <summary>
        /// A Deleted row's current version cannot be read in ADO.NET, so for such rows the original
        /// version is read; SetChangeReason writes the reason into that version for deleted rows.
        /// </summary>
        public string GetChangeReason(int variableId)
        {
            VariableDataEntryDataSet.VariableValueRow row = VariableDataEntryDataSetUtils.FindVariableValueRow(DataSet, variableId);
            if (row != null)
            {
                return row.RowState == DataRowState.Deleted
                    ? DataSetUtils.GetOriginalStringValue(row, DataSet.VariableValue.Columns["ChangeReason"])
                    : DataSetUtils.GetStringValue(row, DataSet.VariableValue.Columns["ChangeReason"]);
            }
            return null;
        }

        /// <summary>
        /// Returns null both when the variable has no value row and when the row's DocumentId
        /// column is null.
        /// </summary>
        public int? GetDocumentId(int variableId)
        {
            VariableDataEntryDataSet.VariableValueRow variableValueRow = DataSet.VariableValue.FindByVariableId(variableId);
            return variableValueRow == null || variableValueRow.IsDocumentIdNull() ? null : (int?)variableValueRow.DocumentId;
        }

        public IList<DataEntryDocument> GetDocumentInfoList()
        {
            return _documentInfo;
        }

        /// <summary>
        /// Lists groups whose non-deleted status row is NotCollected; rows with a null status are
        /// skipped.
        /// </summary>
        public IList<int> GetNotCollectedVariableGroupIds()
        {
            IList<int> notCollectedVariableGroupIds = new List<int>();
            foreach (VariableDataEntryDataSet.VariableGroupStatusRow variableGroupStatusRow in DataSet.VariableGroupStatus)
            {
                if (variableGroupStatusRow.RowState != DataRowState.Deleted &&
                    !variableGroupStatusRow.IsDataCompletionStatusIdNull() &&
                    variableGroupStatusRow.DataCompletionStatusId == (int)DataCompletionStatus.NotCollected)
                {
                    notCollectedVariableGroupIds.Add(variableGroupStatusRow.VariableGroupId);
                }
            }
            return notCollectedVariableGroupIds;
        }

        /// <summary>
        /// Every non-deleted HiddenVariable row counts, whatever its group's status.
        /// </summary>
        public IList<int> GetNotCollectedVariableIds()
        {
            IList<int> notCollectedVariableIds = new List<int>();
            foreach (VariableDataEntryDataSet.HiddenVariableRow hiddenVariableRow in DataSet.HiddenVariable)
            {
                if (hiddenVariableRow.RowState != DataRowState.Deleted)
                {
                    notCollectedVariableIds.Add(hiddenVariableRow.VariableId);
                }
            }
            return notCollectedVariableIds;
        }

        /// <summary>
        /// Casts the stored identity column straight to Identity and throws when the variable id is
        /// not found.
        /// </summary>
        public Identity GetVariableIdentity(int variableId)
        {
            VariableDataEntryDataSet.VariableRow variableRow = DataSet.Variable.FindByVariableId(variableId);
            return (Identity)variableRow.VariableIdentity;
        }

        /// <summary>
        /// A group with no status row reports Unknown rather than failing.
        /// </summary>
        public DataCompletionStatus GetVariableGroupDataCompletionStatus(int variableGroupId)
        {
            VariableDataEntryDataSet.VariableGroupStatusRow variableGroupStatusRow = DataSet.VariableGroupStatus.FindByVariableGroupId(variableGroupId);
            if (variableGroupStatusRow == null)
            {
                return DataCompletionStatus.Unknown;
            }
            return (DataCompletionStatus)variableGroupStatusRow.DataCompletionStatusId;
        }

        /// <summary>
        /// Returns the cached wrapper of every group, in the order of the VariableGroup table.
        /// </summary>
        public IList<IVariableGroupExt> GetVariableGroups()
        {
            IList<IVariableGroupExt> variableGroups = new List<IVariableGroupExt>();
            foreach (VariableDataEntryDataSet.VariableGroupRow variableGroupRow in DataSet.VariableGroup)
            {
                variableGroups.Add(GetVariableGroup(variableGroupRow));
            }
            return variableGroups;
        }

        /// <summary>
        /// Each call to GetSequenceNumber receives the number produced for the previous variable,
        /// starting from 0, so numbering depends on the order of variableGroup.Variables.
        /// </summary>
        public List<VariablePanelVariable> GetVariableGroupVariables(IVariableGroupExt variableGroup)
        {
            List<VariablePanelVariable> variables = new List<VariablePanelVariable>();
            int seqNum = 0;
            foreach (IVariableExt variable in variableGroup.Variables)
            {
                seqNum = VariablePanelUtils.GetSequenceNumber(variableGroup, variable, seqNum);
                variables.Add(new VariablePanelVariable(seqNum, variable, variableGroup));
            }
            return variables;
        }

        private bool IsInExternalValuesDictionary(int variableId)
        {
            return _externalVariableValues != null && _externalVariableValues.ContainsKey(variableId);
        }

        /// <summary>
        /// Returns an empty string both when the dictionary is missing and when the id is absent.
        /// Stored dates are in neutral format and are converted to the current culture for display.
        /// </summary>
        private string GetExternalVariableValue(int variableId, VariableType variableType)
        {
            if (_externalVariableValues == null)
            {
                return ""; //if this is null, then no variables were changed, so this is a pattern match otherwise
            }
            string variableValue;
            if (_externalVariableValues.TryGetValue(variableId, out variableValue))
            {
                return variableType == VariableType.Date && !string.IsNullOrEmpty(variableValue)
                    ? DateUtils.ConvertNeutralDateToCurrentCulture(variableValue)
                    : variableValue;
            }

            return "";
        }

        /// <summary>
        /// Reads from the external dictionary when it holds the id, otherwise from the
        /// VariableValue row. A non-null Memo column takes priority over VariableValue whatever the
        /// type, and a missing row gives an empty string.
        /// </summary>
        public string GetVariableValue(int variableId, VariableType variableType)
        {
            if (IsInExternalValuesDictionary(variableId))
            {
                return GetExternalVariableValue(variableId, variableType);
            }

            string variableValue = "";
            VariableDataEntryDataSet.VariableValueRow variableValueRow = DataSet.VariableValue.FindByVariableId(variableId);

            if (variableValueRow != null)
            {
                if (!variableValueRow.IsMemoNull())
                {
                    variableValue = variableValueRow.Memo;
                }
                else
                {
                    variableValue = variableType == VariableType.Date && !string.IsNullOrEmpty(variableValueRow.VariableValue)
                        ? DateUtils.ConvertNeutralDateToCurrentCulture(variableValueRow.VariableValue)
                        : variableValueRow.VariableValue;
                }
            }
            return variableValue;
        }

        /// <summary>
        /// Returns the committed (original) value, falling back to a row marked Deleted when no
        /// live row exists, and null when neither exists. External values are not consulted here.
        /// </summary>
        public string GetOriginalVariableValue(int variableId, VariableType variableType)
        {
            VariableDataEntryDataSet.VariableValueRow variableValueRow = DataSet.VariableValue.FindByVariableId(variableId);

            // The key lookup does not return rows marked Deleted, so those are searched for
            // separately by row state.
            if (variableValueRow == null)
            {
                string filter = "VariableId=" + variableId;
                DataRow[] variableValueRows = DataSet.VariableValue.Select(filter, null, DataViewRowState.Deleted);

                if (variableValueRows.Length == 1) //we are working with one variable so the rowset cannot be larger than 1
                {
                    variableValueRow = (VariableDataEntryDataSet.VariableValueRow)variableValueRows[0];
                }
            }

            if (variableValueRow != null)
            {
                if (variableType == VariableType.Memo)
                {
                    DataColumn valueMemoColumn = VariableManager.GetVariableValueMemoColumn(DataSet);
                    return DataSetUtils.GetOriginalStringValue(variableValueRow, valueMemoColumn);
                }

                DataColumn valueColumn = VariableManager.GetVariableValueColumn(DataSet);
                string variableValue = DataSetUtils.GetOriginalStringValue(variableValueRow, valueColumn);

                if (variableType == VariableType.Date && !string.IsNullOrEmpty(variableValue))
                {
                    variableValue = DateUtils.ConvertNeutralDateToCurrentCulture(variableValue);
                }

                return variableValue;
            }
            return null;
        }

        /// <summary>
        /// Should resemble the "Select * from VariableValue"
        /// </summary>
        public IDictionary<int, string> GetVariableValues()
        {
            // External values go in first; a dataset row is added only when its id is not already
            // present, so the external entry wins when both exist.
            IDictionary<int, string> variableValues = new Dictionary<int, string>();
            //merge the "external" variable values into the variable values dictionary
            //    The form variable value table is stored in a typed dataset, so it can't have issues with primary keys, however an external variable data dictionary
            //    is just a generic dictionary.  We need to ensure there isn't more than one variable in there before we do anything.
            if (_externalVariableValues != null)
            {
                foreach (KeyValuePair<int, string> externalVariableValue in _externalVariableValues)
                {
                    variableValues.Add(externalVariableValue);
                }
            }
            foreach (VariableDataEntryDataSet.VariableValueRow variableValueRow in DataSet.VariableValue)
            {
                // Detached and Deleted rows are left out, so a cleared value simply does not
                // appear in the result.
                if (variableValueRow == null || variableValueRow.RowState == DataRowState.Detached)
                {
                    continue;
                }

                if (variableValueRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                if (!variableValues.ContainsKey(variableValueRow.VariableId))
                {
                    // Memo text is used when present, otherwise the raw VariableValue column;
                    // dates stay in neutral format here, unlike in GetVariableValue.
                    variableValues.Add(variableValueRow.VariableId, !variableValueRow.IsMemoNull() ? variableValueRow.Memo : variableValueRow.VariableValue);
                }
            }

            return variableValues;
        }

        /// <summary>
        /// True when any variable of the group has a live VariableValue row. Deleted rows and
        /// external values are not counted.
        /// </summary>
        public bool HasDataForVariableGroup(int variableGroupId)
        {
            string filter = "VariableGroupId=" + variableGroupId;
            // Select with no row-state argument returns current rows only.
            DataRow[] variableRows = DataSet.Variable.Select(filter);

            foreach (VariableDataEntryDataSet.VariableRow variableRow in variableRows)
            {
                if (DataSet.VariableValue.FindByVariableId(variableRow.VariableId) != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when the group's status row exists, its status is not null and it equals
        /// NotCollected.
        /// </summary>
        public bool IsVariableGroupNotCollected(int variableGroupId)
        {
            VariableDataEntryDataSet.VariableGroupStatusRow variableGroupStatusRow = DataSet.VariableGroupStatus.FindByVariableGroupId(variableGroupId);

            return variableGroupStatusRow != null && !variableGroupStatusRow.IsDataCompletionStatusIdNull() && variableGroupStatusRow.DataCompletionStatusId == (int)DataCompletionStatus.NotCollected;
        }

        public bool IsVariableGroupSigned(int variableGroupId)
        {
            VariableDataEntryDataSet.VariableGroupStatusRow variableGroupStatusRow = DataSet.VariableGroupStatus.FindByVariableGroupId(variableGroupId);
            return variableGroupStatusRow != null && !variableGroupStatusRow.IsIsSignedNull() && variableGroupStatusRow.IsSigned;
        }

        /// <summary>
        /// Any row found by the key lookup counts, whatever its group's status.
        /// </summary>
        public bool IsVariableNotCollected(int variableId)
        {
            return DataSet.HiddenVariable.FindByVariableId(variableId) != null;
        }

        /// <summary>
        /// Clears every not-collected marker: hidden rows are deleted, and NotCollected group
        /// statuses are reset to Unknown.
        /// </summary>
        public void RemoveAllNotCollected()
        {
            List<VariableDataEntryDataSet.HiddenVariableRow> addedHiddenVariableRows = new List<VariableDataEntryDataSet.HiddenVariableRow>();

            foreach (VariableDataEntryDataSet.HiddenVariableRow hiddenVariableRow in DataSet.HiddenVariable)
            {
                if (hiddenVariableRow.RowState == DataRowState.Added)
                {
                    //hidden variable rows within a savepoint get permanently deleted and you can't delete a row that was added...  so the it is just removed
                    addedHiddenVariableRows.Add(hiddenVariableRow);
                    continue;
                }

                // Unchanged and Modified rows stay in the table marked Deleted, so deleting them
                // while iterating does not disturb the enumeration.
                if (hiddenVariableRow.RowState == DataRowState.Modified || hiddenVariableRow.RowState == DataRowState.Unchanged)
                {
                    hiddenVariableRow.Delete();
                }
            }

            // Added rows are removed outright by Delete, which changes the collection, so they are
            // deleted here, after the first loop has finished.
            foreach (VariableDataEntryDataSet.HiddenVariableRow hiddenVariableRow in addedHiddenVariableRows)
            {
                hiddenVariableRow.Delete();
            }

            foreach (VariableDataEntryDataSet.VariableGroupStatusRow variableGroupStatusRow in DataSet.VariableGroupStatus)
            {
                if (variableGroupStatusRow.DataCompletionStatusId == (int)DataCompletionStatus.NotCollected)
                {
                    variableGroupStatusRow.DataCompletionStatusId = (int)DataCompletionStatus.Unknown;
                }
            }
        }

        /// <summary>
        /// Marks the variable as collected again by deleting its hidden row; an Added row is
        /// removed entirely, while a committed row stays as Deleted.
        /// </summary>
        public void RemoveNotCollectedVariable(int variableId)
        {
            VariableDataEntryDataSet.HiddenVariableRow hiddenVariableRow = DataSet.HiddenVariable.FindByVariableId(variableId);
            if (hiddenVariableRow != null)
            {
                hiddenVariableRow.Delete();
            }
        }

        /// <summary>
        /// Resets the group status to Unknown instead of deleting the status row; a missing row is
        /// left missing.
        /// </summary>
        public void RemoveNotCollectedVariableGroup(int variableGroupId)
        {
            VariableDataEntryDataSet.VariableGroupStatusRow variableGroupStatusRow = DataSet.VariableGroupStatus.FindByVariableGroupId(variableGroupId);
            if (variableGroupStatusRow != null)
            {
                variableGroupStatusRow.DataCompletionStatusId = (int)DataCompletionStatus.Unknown;
            }
        }

        /// <summary>
        /// Sets the ChangeReason column on the VariableValueRow for the variable, but only if the incoming textReason is not null or empty and:
        /// <p>
        /// -- variable value row is not Unchanged, i.e. brand new or modified, or
        /// 
        /// -- variable value row is marked as Deleted, meaning the variableValueRow was deleted in the same savepoint which the change reason is
        /// changed, we reject the changes, thereby the row not being marked as deleted anymore, set its change reason, call AcceptChanges() which will
        /// reset its rowstate back to Unchanged, then delete the variableValueRow, which will mark it deleted again, empty change reason and all.
        /// 
        /// -- variable value row is null, meaning that user cleared a value of a variable, which did not have value in the database.
        ///    In that, do nothing.
        /// </p>
        /// </summary>
        /// <param name="variableId"></param>
        /// <param name="reason"></param>
        public void SetChangeReason(int variableId, string reason)
        {
            // An empty reason never overwrites an existing one.
            if (StringUtils.IsEmpty(reason)) return;

            VariableDataEntryDataSet.VariableValueRow variableValueRow = VariableDataEntryDataSetUtils.FindVariableValueRow(DataSet, variableId);
            if (variableValueRow != null)
            {
                if (variableValueRow.RowState == DataRowState.Unchanged) return;

                if (variableValueRow.RowState == DataRowState.Deleted)
                {
                    // The reject, set, accept, delete sequence stores the reason in the original
                    // version of the row, which is the only version GetChangeReason can read from
                    // a deleted row.
                    variableValueRow.RejectChanges();
                    variableValueRow.ChangeReason = reason;
                    variableValueRow.AcceptChanges();
                    variableValueRow.Delete();
                }
                else
                {
                    variableValueRow.ChangeReason = reason;
                }
            }
        }

        /// <summary>
        /// Stores the file name as the variable's value and keeps a single document entry per
        /// variable. A replacement entry takes over the DocumentId of the entry it replaces. Throws
        /// when document.VariableId is null.
        /// </summary>
        public void SetVariableDocumentValue(DataEntryDocument document)
        {
            int variableId = document.VariableId.Value;
            SetVariableValue(variableId, document.FileName);

            // SingleOrDefault relies on the rule that the list holds at most one entry per
            // variable id, and the removal below keeps that rule.
            DataEntryDocument oldDocument = _documentInfo.SingleOrDefault(d => d.VariableId == variableId);
            if (oldDocument != null)
            {
                //Move the document id to the new document
                document.DocumentId = oldDocument.DocumentId;
                _documentInfo.Remove(oldDocument);
            }

            _documentInfo.Add(document);
        }

        /// <summary>
        /// Sets the value of the variable.
        /// </summary>
        public void SetVariableValue(int variableId, string variableValue)
        {
            // An id already in the external dictionary is updated there, and no dataset row is
            // touched.
            if (_externalVariableValues != null && IsInExternalValuesDictionary(variableId))
            {
                _externalVariableValues[variableId] = variableValue;
                return;
            }

            // For a variable not in DataSet.Variable, the external dictionary is replaced by a new
            // one holding only this entry.
            if (DataSet.Variable.FindByVariableId(variableId) == null)
            {
                _externalVariableValues = new Dictionary<int, string>();
                _externalVariableValues[variableId] = variableValue;
                return;
            }
            ProcessSettingVariableValue(variableId, variableValue);
        }

        /// <summary>
        /// Fills every variable that has a default and no live value row with its default, then
        /// ensures the group has a status row and resets it to Unknown, since the group's values
        /// have just changed.
        /// </summary>
        public void UpdateNullValuesWithDefault()
        {
            foreach (VariableDataEntryDataSet.VariableRow variableRow in DataSet.Variable)
            {
                if (!variableRow.IsDefaultValueNull() && DataSet.VariableValue.FindByVariableId(variableRow.VariableId) == null)
                {
                    SetVariableValue(variableRow.VariableId, variableRow.DefaultValue);

                    VariableDataEntryDataSet.VariableGroupStatusRow variableGroupStatusRow = DataSet.VariableGroupStatus.FindByVariableGroupId(variableRow.VariableGroupId);

                    if (variableGroupStatusRow == null)
                    {
                        variableGroupStatusRow = CreateNewStatusRow(DataSet, variableRow.VariableGroupId);
                    }

                    if (variableGroupStatusRow != null)
                    {
                        variableGroupStatusRow.DataCompletionStatusId = (int)DataCompletionStatus.Unknown;
                    }
                }
            }
        }

        #region Private methods

        /// <summary>
        /// Returns the cached wrapper for the group, creating it and adding it to the cache on
        /// first request.
        /// </summary>
        private IVariableGroupExt GetVariableGroup(VariableDataEntryDataSet.VariableGroupRow variableGroupRow)
        {
            IVariableGroupExt variableGroup;
            if (_variableGroupCache.TryGetValue(variableGroupRow.VariableGroupId, out variableGroup))
            {
                return variableGroup;
            }

            variableGroup = new VariableGroupExtImpl(variableGroupRow, DataSet);
            _variableGroupCache.Add(variableGroup.VariableGroupId, variableGroup);
            return variableGroup;
        }

        /// <summary>
        /// Looks up the live value row and, when there is none, a row marked Deleted, so that a
        /// value cleared earlier can be revived rather than duplicated under the same key.
        /// </summary>
        private static VariableDataEntryDataSet.VariableValueRow GetValueRow(VariableDataEntryDataSet variableDataSet, int variableId)
        {
            VariableDataEntryDataSet.VariableValueRow variableValue = variableDataSet.VariableValue.FindByVariableId(variableId);

            if (variableValue == null)
            {
                string filter = "VariableId=" + variableId;
                DataRow[] variableValueRows = variableDataSet.VariableValue.Select(filter, string.Empty, DataViewRowState.Deleted);

                if (variableValueRows.Length == 1) //we are working with one variable so the rowset cannot be larger than 1
                {
                    variableValue = (VariableDataEntryDataSet.VariableValueRow)variableValueRows[0];
                }
            }

            return variableValue;
        }

        /// <summary>
        /// Reads the current value as a number and copies the display name of the matching
        /// pick-list element into NewPickListValue. Example: value "3" looks up the element of this
        /// variable with value 3.0. An empty value or an unmatched number leaves the column as it
        /// was.
        /// </summary>
        private static void SetNewPickListTextOnVariableValueRow(VariableDataEntryDataSet.VariableValueRow row, VariableDataEntryDataSet variableDataSet, int variableId)
        {
            string variableValue = row.VariableValue;
            if (StringUtils.IsEmpty(variableValue))
            {
                return;
            }
            // Parsing uses the current culture with NumberStyles.Float, so stored values must use
            // that culture's decimal separator.
            double validValueSetElementValue = double.Parse(variableValue, NumberStyles.Float);
            VariableDataEntryDataSet.VariablePickListElementRow variablePickListElementRow = variableDataSet.VariablePickListElement.FindByVariableIdVariablePickListElementValue(variableId, validValueSetElementValue);
            if (variablePickListElementRow != null)
            {
                row.NewPickListValue = variablePickListElementRow.DisplayName;
            }
        }

        /// <summary>
        /// Like SetNewPickListTextOnVariableValueRow, but reads the row's original (committed)
        /// value and fills OldPickListValue, so the previous choice's text is kept alongside the
        /// new one.
        /// </summary>
        private static void SetOldPickListTextOnVariableValueRow(VariableDataEntryDataSet.VariableValueRow row, VariableDataEntryDataSet variableDataSet, int variableId)
        {
            DataColumn variableValueColumn = VariableManager.GetVariableValueColumn(variableDataSet);
            string variableValue = DataSetUtils.GetOriginalStringValue(row, variableValueColumn);
            if (StringUtils.IsEmpty(variableValue))
            {
                return;
            }
            double validValueSetElementValue = double.Parse(variableValue, NumberStyles.Float);
            VariableDataEntryDataSet.VariablePickListElementRow variablePickListElementRow = variableDataSet.VariablePickListElement.FindByVariableIdVariablePickListElementValue(variableId, validValueSetElementValue);
            if (variablePickListElementRow != null)
            {
                row.OldPickListValue = variablePickListElementRow.DisplayName;
            }
        }

        /// <summary>
        /// Creates a status row for a group, copying the group's identity and category and
        /// whichever context ids are set, and adds it to the table with no status assigned. Returns
        /// null when the group does not exist in the dataset.
        /// </summary>
        private VariableDataEntryDataSet.VariableGroupStatusRow CreateNewStatusRow(VariableDataEntryDataSet dataSet, int variableGroupId)
        {
            VariableDataEntryDataSet.VariableGroupRow variableGroupRow =
                dataSet.VariableGroup.FindByVariableGroupId(variableGroupId);

            if (variableGroupRow == null)
            {
                return null;
            }

            VariableDataEntryDataSet.VariableGroupStatusRow variableGroupStatusRow = dataSet.VariableGroupStatus.NewVariableGroupStatusRow();
            variableGroupStatusRow.VariableGroupId = variableGroupId;
            variableGroupStatusRow.VariableGroupIdentity = variableGroupRow.VariableGroupIdentity;
            variableGroupStatusRow.CategoryId = variableGroupRow.CategoryId;

            if (EncounterId != null)
            {
                variableGroupStatusRow.EncounterId = EncounterId.Value;
            }
            if (ProjectId != null)
            {
                variableGroupStatusRow.ProjectId = ProjectId.Value;
            }
            if (SubjectId != null)
            {
                variableGroupStatusRow.SubjectId = SubjectId.Value;
            }

            dataSet.VariableGroupStatus.AddVariableGroupStatusRow(variableGroupStatusRow);

            return variableGroupStatusRow;
        }

        /// <summary>
        /// Applies one value to the VariableValue table. An empty value deletes or discards the
        /// row, a non-empty value revives, updates or creates it, and any change in a signed group
        /// is then rolled back. Numeric-calculation variables are never written. Throws when the
        /// variable id is not in DataSet.Variable.
        /// </summary>
        private void ProcessSettingVariableValue(int variableId, string variableValue)
        {
            VariableDataEntryDataSet variableDataSet = DataSet;
            VariableDataEntryDataSet.VariableRow variableRow = variableDataSet.Variable.FindByVariableId(variableId);
            VariableType variableType = VariableType.GetByInt(variableRow.VariableTypeId);
            if (variableType == VariableType.NumericCalculation)
            {
                return; //do not allow setting of numeric calc variable value
            }

            VariableDataEntryDataSet.VariableValueRow valueRow = GetValueRow(variableDataSet, variableId);
            if (valueRow != null)
            {
                if (StringUtils.IsEmpty(variableValue))
                {
                    // A committed row is accepted first, so that Delete marks it Deleted, with the
                    // value before deletion kept as its original version; for pick lists the old
                    // display text is captured before that.
                    if (valueRow.RowState == DataRowState.Unchanged || valueRow.RowState == DataRowState.Modified) //if it hasn't been accepted then we don't need to track deletes, just remove the record
                    {
                        if (variableType.IsCategorical())
                        {
                            SetOldPickListTextOnVariableValueRow(valueRow, variableDataSet, variableId);
                        }
                        valueRow.AcceptChanges(); //have to accept them to be able to mark them as having been deleted
                        valueRow.Delete();
                    }
                    else if (valueRow.RowState != DataRowState.Detached)
                    {
                        //if the row is one that was either added or already deleted then it is discarded.
                        valueRow.Delete();
                    }
                }
                else
                {
                    if (valueRow.RowState == DataRowState.Deleted)
                    {
                        //reject the changes made to the row so it isn't deleted anymore, then we don't need to keep track that it was deleted.
                        valueRow.RejectChanges();
                    }
                    // Memo variables use the memo column, while every other type stores text in
                    // the value column.
                    DataColumn valueColumn = variableType == VariableType.Memo ? VariableManager.GetVariableValueMemoColumn(variableDataSet) : VariableManager.GetVariableValueColumn(variableDataSet);
                    if (variableType.HasNumericValue())
                    {
                        double doubleValue = double.Parse(variableValue, NumberStyles.Float);
                        // Pick-list texts are refreshed only when SetDoubleOnStringValue returns
                        // true for the write; the old text comes from the original value and the
                        // new text from the value just stored.
                        if (DataSetUtils.SetDoubleOnStringValue(valueRow, valueColumn, doubleValue) && variableType.IsCategorical())
                        {
                            SetOldPickListTextOnVariableValueRow(valueRow, variableDataSet, variableId);
                            SetNewPickListTextOnVariableValueRow(valueRow, variableDataSet, variableId);
                        }
                    }
                    else
                    {
                        if (variableType == VariableType.Date)
                        {
                            // Dates arrive in current-culture format and are stored in neutral
                            // format; the getters convert them back.
                            variableValue = DateUtils.ConvertCurrentCultureDateToNeutral(variableValue);
                        }
                        DataSetUtils.SetStringValue(valueRow, valueColumn, variableValue);
                    }
                }
            }
            else if (!StringUtils.IsEmpty(variableValue))
            {
                valueRow = variableDataSet.VariableValue.NewVariableValueRow();
                valueRow.VariableId = variableId;
                if (ProjectId != null)
                {
                    valueRow.ProjectId = ProjectId.Value;
                }
                if (SubjectId != null)
                {
                    valueRow.SubjectId = SubjectId.Value;
                }

                // The category comes from the variable's group row; the new row gets no encounter
                // id.
                valueRow.CategoryId = variableDataSet.VariableGroup.FindByVariableGroupId(variableRow.VariableGroupId).CategoryId;
                if (variableType == VariableType.Memo)
                {
                    valueRow.Memo = variableValue;
                }
                else
                {
                    // Numeric values are normalised by a parse and ToString round trip, for
                    // example "2.50" becomes "2.5" under a culture that uses "." as its decimal
                    // separator.
                    variableValue = variableType.HasNumericValue() ? double.Parse(variableValue, NumberStyles.Float).ToString() : variableValue;
                    if (variableType.IsCategorical())
                    {
                        valueRow.VariableValue = variableValue;
                        SetNewPickListTextOnVariableValueRow(valueRow, variableDataSet, variableId);
                    }
                    else
                    {
                        if (variableType == VariableType.Date)
                        {
                            variableValue = DateUtils.ConvertCurrentCultureDateToNeutral(variableValue);
                        }
                        valueRow.VariableValue = variableValue;
                    }
                }
                variableDataSet.VariableValue.AddVariableValueRow(valueRow);
            }

            //need this if statement because the variable didn't have a value, but one is being set and the value needs to be rejected
            if (valueRow != null)
            {
                // Any pending change in a signed group is undone by RejectChanges (an Added row is
                // removed, a Modified or Deleted row goes back to its committed state), and the
                // group is recorded so that its status is later forced to Unknown.
                if (valueRow.RowState == DataRowState.Added || valueRow.RowState == DataRowState.Deleted || valueRow.RowState == DataRowState.Modified)
                {
                    if (IsVariableGroupSigned(variableRow.VariableGroupId))
                    {
                        valueRow.RejectChanges();
                        _signedVariableGroupsToStayUnknown.Add(variableRow.VariableGroupId);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the status only when it is null or different, so a matching status is left
        /// untouched.
        /// </summary>
        private static void SetDataCompletionStatus(VariableDataEntryDataSet.VariableGroupStatusRow variableGroupStatusRow, DataCompletionStatus status)
        {
            if (variableGroupStatusRow.IsDataCompletionStatusIdNull() || variableGroupStatusRow.DataCompletionStatusId != (int)status)
            {
                variableGroupStatusRow.DataCompletionStatusId = (int)status;
            }
        }

        #endregion
    }
}
