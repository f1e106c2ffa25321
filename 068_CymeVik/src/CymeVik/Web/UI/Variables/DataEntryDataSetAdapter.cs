/*
 * Adapts a VariableDataEntryDataSet to the variable panel's item and value interfaces, so the
 * panel reads and writes values, not-collected flags and group completion statuses as pending
 * edits on the data set's rows. Variables with no row in the Variable table count as external and
 * are served from a caller-supplied dictionary instead. Writes go through
 * ProcessSettingVariableValue, which stores dates in a culture-neutral form, normalizes new
 * numbers, records the editing user and pick-list texts, and reverts any edit to a signed group
 * while remembering that group. CalculateVariableGroupDataEntryStatus then reads those values, the
 * hidden-variable rows and the remembered signed groups to set each group's status, so it should
 * run after the values are set.
 */
#region
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;

using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Data.Value;
using CymeVik.Data.Xsd;
#endregion
namespace CymeVik.Web.UI.Variables {
    /// <summary>
    /// Each instance works on one data set for one user and one project/subject/encounter context.
    /// The data set is shared by reference, so every change made here shows up as row state (Added,
    /// Modified, Deleted) in the caller's tables.
    /// </summary>
    public class DataEntryDataSetAdapter : IVariablePanelItemProvider, IVariablePanelValueProvider {
        private readonly VariableDataEntryDataSet _dataSet;
        /// <summary>
        /// Kept as SqlInt32 so that "no encounter" is SqlInt32.Null; the first constructor never
        /// assigns it, and the struct's default value is already Null.
        /// </summary>
        private readonly SqlInt32 _encounterId;
        /// <summary>
        /// Values for variables that have no row in the Variable table, keyed by variable id.
        /// SetVariableValue writes into this same dictionary, so the caller sees the updates. It
        /// may be null, in which case external reads return "".
        /// </summary>
        private readonly IDictionary<int, string> _externalVariableValues;
        /// <summary>
        /// Documents set since the last FlushDocuments, at most one per variable because
        /// SetVariableDocumentValue replaces any earlier entry for the same id.
        /// </summary>
        private readonly IList<BinaryDocumentInfo> _documentInfo = new List<BinaryDocumentInfo>();
        private readonly int? _projectId;
        private readonly Dictionary<string, VariableExpression> _expressions = new Dictionary<string, VariableExpression>();
        /// <summary>
        /// Groups whose attempted edits were reverted because they are signed;
        /// CalculateVariableGroupDataEntryStatus forces these to Unknown. Entries are only ever
        /// added, for the adapter's lifetime.
        /// </summary>
        private readonly HashSet<int> _signedVariableGroupsToStayUnknown = new HashSet<int>();
        private readonly int? _subjectId;
        private readonly int _userId;
        /// <summary>
        /// One IVariableGroupExt per group id, built on first request and reused afterwards, so
        /// GetVariableGroups and GetVariableGroupVariables hand out the same objects each time.
        /// </summary>
        private readonly IDictionary<int, IVariableGroupExt> _variableGroupCache = new Dictionary<int, IVariableGroupExt>();

        /// <summary>
        /// Context without an encounter: the subject may be null and EncounterId stays Null, so
        /// rows created later get no SubjectId or EncounterId when those are absent.
        /// </summary>
        public DataEntryDataSetAdapter(int userId, int projectId, int? subjectId, VariableDataEntryDataSet dataSet, IDictionary<int, string> externalVariableValues) {
            _userId = userId;
            _projectId = projectId;
            _subjectId = subjectId;
            _dataSet = dataSet;
            _externalVariableValues = externalVariableValues;
        }

        /// <summary>
        /// Context for one subject with an optional encounter; status and hidden-variable rows
        /// created later copy these ids.
        /// </summary>
        public DataEntryDataSetAdapter(int userId, int projectId, int subjectId, int? encounterId, VariableDataEntryDataSet dataSet, IDictionary<int, string> externalVariableValues) {
            _userId = userId;
            _projectId = projectId;
            _subjectId = subjectId;
            _encounterId = encounterId == null ? SqlInt32.Null : encounterId.Value; //NOTE: don't blindly initialize with encounterId - if null, sets the value to 0 - we don't want this
            _dataSet = dataSet;
            _externalVariableValues = externalVariableValues;
        }

        public VariableDataEntryDataSet DataSet => _dataSet;

        /// <summary>
        /// Null when there is no encounter; every user tests IsNull before copying it into a row.
        /// </summary>
        private SqlInt32 EncounterId => _encounterId;

        public int? ProjectId => _projectId;

        private SqlInt32 SubjectId => _subjectId == null ? SqlInt32.Null : _subjectId.Value; //NOTE: don't blindly initialize with SubjectId - if null, sets the value to 0 - we don't want this

        #region IVariablePanelItemProvider Members

        /// <summary>
        /// Marks a variable as not collected by giving it a HiddenVariable row. The select includes
        /// deleted rows because Find does not return them, so a row deleted by
        /// RemoveNotCollectedVariable is restored instead of a second row with the same id being
        /// added. Ids with no Variable row are ignored.
        /// </summary>
        public void AddNotCollectedVariable(int variableId) {
            string filter = "VariableId=" + variableId;
            DataRow[] rows = _dataSet.HiddenVariable.Select(filter, "", DataViewRowState.Unchanged | DataViewRowState.Added | DataViewRowState.Deleted);
            if(rows.Length == 0) {
                VariableDataEntryDataSet.VariableRow row = _dataSet.Variable.FindByVariableId(variableId);
                if (row == null) return;

                VariableDataEntryDataSet.HiddenVariableRow hiddenRow = _dataSet.HiddenVariable.NewHiddenVariableRow();
                if (ProjectId != null) hiddenRow.ProjectId = ProjectId.Value;
                if(!SubjectId.IsNull) hiddenRow.SubjectId = SubjectId.Value;
                if(!EncounterId.IsNull) hiddenRow.EncounterId = EncounterId.Value;
                hiddenRow.VariableGroupId = row.VariableGroupId;
                hiddenRow.VariableId = variableId;
                _dataSet.HiddenVariable.AddHiddenVariableRow(hiddenRow);
            } else {
                // RejectChanges on a Deleted row returns it to Unchanged with its original values,
                // undoing the removal; a row that is present and not deleted is left as is.
                if(rows[0].RowState == DataRowState.Deleted) rows[0].RejectChanges();
            }
        }

        /// <summary>
        /// Creates the group's status row when it is missing and sets it to NotCollected.
        /// RemoveNotCollectedVariableGroup undoes this by setting Unknown rather than by deleting
        /// the row.
        /// </summary>
        public void AddNotCollectedVariableGroup(int variableGroupId) {
            VariableDataEntryDataSet.VariableGroupStatusRow row = _dataSet.VariableGroupStatus.FindByVariableGroupId(variableGroupId);
            if(row == null) row = CreateNewStatusRow(_dataSet, variableGroupId);
            row.DataCompletionStatusId = (int)DataCompletionStatus.NotCollected;
        }

        /// <summary>
        /// Recomputes DataCompletionStatus for the groups in the VariableGroup table: a null set
        /// means every group, otherwise only the listed ids. Run it after values are set, since it
        /// reads HasValue and the signed-group set that ProcessSettingVariableValue fills.
        /// </summary>
        public void CalculateVariableGroupDataEntryStatus(HashSet<int> variableGroupIdsToCalculate) {
            foreach (VariableDataEntryDataSet.VariableGroupRow group in _dataSet.VariableGroup.Rows) {
                VariableDataEntryDataSet.VariableGroupStatusRow row = _dataSet.VariableGroupStatus.FindByVariableGroupId(group.VariableGroupId);
                // This is checked before the id filter, so a signed group whose edit was reverted
                // becomes Unknown even when it was not asked for. Its status row exists, since
                // IsVariableGroupSigned only returns true for a found row.
                if(_signedVariableGroupsToStayUnknown.Contains(group.VariableGroupId)) {
                    SetDataCompletionStatus(row, DataCompletionStatus.Unknown);
                    continue;
                }
                if(variableGroupIdsToCalculate != null && !variableGroupIdsToCalculate.Contains(group.VariableGroupId))
                    continue;
                if(row == null) row = CreateNewStatusRow(_dataSet, group.VariableGroupId);

                // A group marked not collected keeps that status, and its variables are not
                // inspected.
                if(IsVariableGroupNotCollected(row.VariableGroupId)) {
                    SetDataCompletionStatus(row, DataCompletionStatus.NotCollected);
                    continue;
                }
                IVariableGroupExt variableGroup = GetVariableGroup(group);

                // noneEmpty turns true once any collected variable has HasValue true; oneRequired
                // turns true once a collected required variable has HasValue false. Variables with
                // a hidden row affect neither flag.
                bool noneEmpty = false;
                bool oneRequired = false;
                foreach (IVariableExt var in variableGroup.Variables) {
                    bool isRequired = (var.RequiredType == RequiredType.REQUIRED || var.RequiredType == RequiredType.REQUIRED_CONSENT);
                    // Once noneEmpty is set, optional variables can change nothing more, so only
                    // required ones are still checked. When both flags are true, the loop stops
                    // early.
                    if(isRequired || !noneEmpty) {
                        if(!IsVariableNotCollected(var.VariableId)) {
                            if(!_dataSet.HasValue(var.VariableId)) {
                                if(isRequired) oneRequired = true;
                            } else {
                                noneEmpty = true;
                            }
                            if(oneRequired) {
                                if(noneEmpty) break;
                            }
                        }
                    }
                }

                // Maps the two flags to a status: neither set gives Complete, only oneRequired
                // gives Partial, both give Empty, and only noneEmpty gives Entered. Example:
                // required A with HasValue false, then optional B with HasValue true, sets
                // oneRequired on A and noneEmpty on B, breaks, and yields Empty.
                DataCompletionStatus status;
                if(!noneEmpty && !oneRequired)
                    status = DataCompletionStatus.Complete;
                else if(!noneEmpty && oneRequired)
                    status = DataCompletionStatus.Partial;
                else if(oneRequired)
                    status = DataCompletionStatus.Empty;
                else
                    status = DataCompletionStatus.Entered;
                SetDataCompletionStatus(row, status);
            }
        }

        /// <summary>
        /// Gives every checkbox variable with no value the stored value "0" through
        /// SetVariableValue, so an unticked box becomes an explicit value rather than a missing
        /// row. In a signed group, this write is reverted like any other edit.
        /// </summary>
        public void EnsureCheckboxesHaveValue() {
            foreach (VariableDataEntryDataSet.VariableRow var in _dataSet.Variable) {
                VariableType type = VariableType.GetByInt(var.VariableTypeId);
                if(type == VariableType.CHECKBOX) {
                    string value = GetVariableValue(var.VariableId, type);
                    if(string.IsNullOrEmpty(value)) {
                        SetVariableValue(var.VariableId, "0");
                    }
                }
            }
        }

        /// <summary>
        /// Empties the pending document list; callers holding the list from GetDocumentInfoList see
        /// it emptied too, since it is the same instance.
        /// </summary>
        public void FlushDocuments() {
            _documentInfo.Clear();
        }

        /// <summary>
        /// Reads the UseChangeReason flag from the variable's definition row.
        /// </summary>
        public bool DoesVariableNeedChangeReason(int variableId) {
            VariableDataEntryDataSet.VariableRow variableRow = _dataSet.Variable.FindByVariableId(variableId);
            return variableRow.UseChangeReason;
        }

        /// <summary>
        /// A Deleted row only exposes its original version, so the reason is read from there;
        /// SetChangeReason writes the reason into the original version for exactly that case.
        /// Returns null when the variable has no value row.
        /// </summary>
        public string GetChangeReason(int variableId) {
            VariableDataEntryDataSet.VariableValueRow row = _dataSet.FindVariableValueRow(variableId);
            if(row != null) {
                if(row.RowState == DataRowState.Deleted) {
                    return row.GetOriginalStringValue(_dataSet.VariableValue.Columns["ChangeReason"]);
                }
                return row.GetStringValue(_dataSet.VariableValue.Columns["ChangeReason"]);
            }
            return null;
        }

        /// <summary>
        /// Returns null both when no current value row exists and when the row has no document id.
        /// </summary>
        public int? GetDocumentId(int variableId) {
            VariableDataEntryDataSet.VariableValueRow row = _dataSet.VariableValue.FindByVariableId(variableId);
            if(row == null || row.IsDocumentIdNull())
                return null;
            return row.DocumentId;
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public IList<BinaryDocumentInfo> GetDocumentInfoList() {
            return _documentInfo;
        }

        /// <summary>
        /// Deleted status rows and rows with a null status are skipped.
        /// </summary>
        public IList<int> GetNotCollectedVariableGroupIds() {
            IList<int> result = new List<int>();
            foreach (VariableDataEntryDataSet.VariableGroupStatusRow row in _dataSet.VariableGroupStatus) {
                if(row.RowState != DataRowState.Deleted && !row.IsDataCompletionStatusIdNull() && row.DataCompletionStatusId == (int)DataCompletionStatus.NotCollected) {
                    result.Add(row.VariableGroupId);
                }
            }
            return result;
        }

        /// <summary>
        /// Every hidden row not marked Deleted counts, including rows added in this session.
        /// </summary>
        public IList<int> GetNotCollectedVariableIds() {
            IList<int> result = new List<int>();
            foreach (VariableDataEntryDataSet.HiddenVariableRow variableRow in _dataSet.HiddenVariable) {
                if(variableRow.RowState != DataRowState.Deleted) {
                    result.Add(variableRow.VariableId);
                }
            }
            return result;
        }

        /// <summary>
        /// The stored integer is cast straight to Identity.
        /// </summary>
        public Identity GetVariableIdentity(int variableId) {
            VariableDataEntryDataSet.VariableRow row = _dataSet.Variable.FindByVariableId(variableId);
            return (Identity)row.VariableIdentity;
        }

        /// <summary>
        /// Returns Unknown when the group has no status row yet.
        /// </summary>
        public DataCompletionStatus GetVariableGroupDataCompletionStatus(int variableGroupId) {
            VariableDataEntryDataSet.VariableGroupStatusRow row = _dataSet.VariableGroupStatus.FindByVariableGroupId(variableGroupId);
            if (row == null)
                return DataCompletionStatus.Unknown;
            return (DataCompletionStatus)row.DataCompletionStatusId;
        }

        public IList<IVariableGroupExt> GetVariableGroups() {
            IList<IVariableGroupExt> list = new List<IVariableGroupExt>();
            foreach (VariableDataEntryDataSet.VariableGroupRow group in _dataSet.VariableGroup) {
                list.Add(GetVariableGroup(group));
            }
            return list;
        }

        /// <summary>
        /// Sequence numbers are chained: each call to GetSequenceNumber receives the number given
        /// to the previous variable, starting from 0, and the result is stored with the variable.
        /// </summary>
        public List<VariablePanelVariable> GetVariableGroupVariables(int variableGroupId) {
            List<VariablePanelVariable> list = new List<VariablePanelVariable>();
            int lastSequenceNumber = 0;
            IVariableGroupExt group = GetVariableGroup(variableGroupId);

            foreach (IVariableExt var in group.Variables) {
                lastSequenceNumber = DataEntryPanelUtils.GetSequenceNumber(group, var, lastSequenceNumber);
                list.Add(new VariablePanelVariable(lastSequenceNumber, var, group));
            }

            return list;
        }

        /// <summary>
        /// A variable is external exactly when the Variable table has no row for its id.
        /// </summary>
        private bool IsExternalVariable(int variableId) {
            return _dataSet.Variable.FindByVariableId(variableId) == null;
        }

        /// <summary>
        /// Returns "" when there is no dictionary or no entry, matching GetVariableValue's rule of
        /// never returning null. Non-empty dates are converted from neutral form to the current
        /// culture.
        /// </summary>
        private string GetExternalVariableValue(int variableId, VariableType variableType) {
            if(_externalVariableValues == null) return "";
            string value;
            if(_externalVariableValues.TryGetValue(variableId, out value)) {
                if(variableType == VariableType.DATE && !String.IsNullOrEmpty(value)) {
                    return DateUtils.ConvertNeutralDateToCurrentCulture(value);
                }
                return value;
            }
            return "";
        }

        /// <summary>
        /// Memo text wins over VariableValue when set. Dates are stored culture-neutral and
        /// converted to the current culture here; ProcessSettingVariableValue does the reverse on
        /// write. Find skips deleted rows, so a cleared value reads as "".
        /// </summary>
        public string GetVariableValue(int variableId, VariableType variableType) {
            if(IsExternalVariable(variableId)) {
                return GetExternalVariableValue(variableId, variableType);
            }

            VariableDataEntryDataSet.VariableValueRow row = _dataSet.VariableValue.FindByVariableId(variableId);
            if(row != null) {
                if(!row.IsMemoNull()) {
                    return row.Memo;
                }
                //do a re-conversion on date variables
                if(variableType == VariableType.DATE && !string.IsNullOrEmpty(row.VariableValue)) {
                    return DateUtils.ConvertNeutralDateToCurrentCulture(row.VariableValue);
                }
                return row.VariableValue;
            }
            return ""; //The value returned here is worth special attention. If a null is returned, 
                       //  the control putting the value in the form is confused and updates the form with a empty string rather 
                       //  than doing nothing. Results in a input of blank rather than the default value. Easiest solution is to return a blank string 
                       //  and have a empty string stored for a variable rather than null.
        }

        /// <summary>
        /// Returns the value as it was last loaded or accepted, falling back to a deleted row
        /// because Find skips those; only a single deleted match is used. Memo variables read the
        /// memo column, and dates are converted to the current culture. A null result means no row
        /// at all, unlike the "" from GetVariableValue.
        /// </summary>
        public string GetOriginalVariableValue(int variableId, VariableType variableType) {
            VariableDataEntryDataSet.VariableValueRow row = _dataSet.VariableValue.FindByVariableId(variableId);
            if(row == null) {
                DataRow[] rows = _dataSet.VariableValue.Select("VariableId=" + variableId, null, DataViewRowState.Deleted);
                if(rows.Length == 1) {
                    row = (VariableDataEntryDataSet.VariableValueRow)rows[0];
                }
            }
            if(row != null) {
                if(variableType == VariableType.MEMO)
                    return row.GetOriginalStringValue(_dataSet.GetVariableValueMemoColumn());
                //do a re-conversion on date variables
                string value = row.GetOriginalStringValue(_dataSet.GetVariableValueColumn());
                if(variableType == VariableType.DATE && !string.IsNullOrEmpty(value)) {
                    value = DateUtils.ConvertNeutralDateToCurrentCulture(value);
                }
                return value;
            }
            return null;
        }

        /// <summary>
        /// Builds a fresh map of all values: external entries first, then current value rows, with
        /// memo preferred over VariableValue. Values come out as stored, so dates stay in neutral
        /// form here, unlike in GetVariableValue.
        /// </summary>
        public IDictionary<int, string> GetVariableValues() {
            IDictionary<int, string> result = new Dictionary<int, string>();
            if(_externalVariableValues != null) {
                foreach (KeyValuePair<int, string> pair in _externalVariableValues) {
                    result.Add(pair);
                }
            }
            foreach (VariableDataEntryDataSet.VariableValueRow value in _dataSet.VariableValue) {
                // An id held externally keeps its external value, as in GetVariableValue.
                if(value != null && value.RowState != DataRowState.Detached && value.RowState != DataRowState.Deleted && !result.ContainsKey(value.VariableId)) {
                    if(!value.IsMemoNull()) {
                        result.Add(value.VariableId, value.Memo);
                    } else {
                        result.Add(value.VariableId, value.VariableValue);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True as soon as one variable of the group has a current value row, whatever its content;
        /// deleted value rows are not found by Find and do not count.
        /// </summary>
        public bool HasDataForVariableGroup(int variableGroupId) {
            string filter = "VariableGroupId=" + variableGroupId;
            DataRow[] rows = _dataSet.Variable.Select(filter);
            foreach (DataRow row in rows) {
                VariableDataEntryDataSet.VariableRow variable = (VariableDataEntryDataSet.VariableRow)row;
                VariableDataEntryDataSet.VariableValueRow value = _dataSet.VariableValue.FindByVariableId(variable.VariableId);
                if(value != null) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when a status row holds NotCollected; a missing row or a null status counts as
        /// collected.
        /// </summary>
        public bool IsVariableGroupNotCollected(int variableGroupId) {
            VariableDataEntryDataSet.VariableGroupStatusRow row = _dataSet.VariableGroupStatus.FindByVariableGroupId(variableGroupId);
            return (row != null && !row.IsDataCompletionStatusIdNull() &&
                row.DataCompletionStatusId == (int)DataCompletionStatus.NotCollected);
        }

        /// <summary>
        /// No status row, or a null IsSigned, counts as unsigned.
        /// </summary>
        public bool IsVariableGroupSigned(int variableGroupId) {
            VariableDataEntryDataSet.VariableGroupStatusRow row = _dataSet.VariableGroupStatus.FindByVariableGroupId(variableGroupId);
            if(row == null || row.IsIsSignedNull()) return false;
            return row.IsSigned;
        }

        /// <summary>
        /// Find skips deleted rows, so a variable removed with RemoveNotCollectedVariable counts as
        /// collected again.
        /// </summary>
        public bool IsVariableNotCollected(int variableId) {
            VariableDataEntryDataSet.HiddenVariableRow row = _dataSet.HiddenVariable.FindByVariableId(variableId);
            return (row != null);
        }

        /// <summary>
        /// Delete detaches an Added row; a loaded row is marked Deleted instead, which
        /// AddNotCollectedVariable can later undo.
        /// </summary>
        public void RemoveNotCollectedVariable(int variableId) {
            VariableDataEntryDataSet.HiddenVariableRow row = _dataSet.HiddenVariable.FindByVariableId(variableId);
            if(row != null)
                row.Delete();
        }

        /// <summary>
        /// Only resets the status to Unknown; when there is no row, nothing happens.
        /// </summary>
        public void RemoveNotCollectedVariableGroup(int variableGroupId) {
            VariableDataEntryDataSet.VariableGroupStatusRow row = _dataSet.VariableGroupStatus.FindByVariableGroupId(variableGroupId);
            if(row != null) row.DataCompletionStatusId = (int)DataCompletionStatus.Unknown;
        }

        /// <summary>
        /// Empty reasons are ignored, as are Unchanged rows, which have no pending edit for a
        /// reason to belong to.
        /// </summary>
        public void SetChangeReason(int variableId, string reason) {
            if(StringUtils.IsEmpty(reason))
                return;
            VariableDataEntryDataSet.VariableValueRow row = _dataSet.FindVariableValueRow(variableId);
            if(row != null) {
                if(row.RowState == DataRowState.Unchanged)
                    return;
                // A Deleted row cannot be written, so it is restored, given the reason, and made
                // Unchanged by AcceptChanges so that the reason becomes part of the original
                // version. It is then deleted again, and GetChangeReason reads the reason back
                // from that original version.
                if(row.RowState == DataRowState.Deleted) {
                    row.RejectChanges();
                    row.ChangeReason = reason;
                    row.AcceptChanges();
                    row.Delete();
                    return;
                }
                row.ChangeReason = reason;
            }
        }

        /// <summary>
        /// The file name becomes the variable's value, and the info joins the pending list. An
        /// earlier pending entry for the same variable is replaced and its DocumentId carried over;
        /// this replacement keeps at most one entry per variable, which SingleOrDefault relies on.
        /// </summary>
        public void SetVariableDocumentValue(BinaryDocumentInfo info) {
            SetVariableValue((int)info.VariableId, info.FileName);
            BinaryDocumentInfo oldDocumentInfo = _documentInfo.Where(d => d.VariableId == info.VariableId).SingleOrDefault();
            if(oldDocumentInfo != null) {
                info.DocumentId = oldDocumentInfo.DocumentId;
                _documentInfo.Remove(oldDocumentInfo);
            }
            _documentInfo.Add(info);
        }

        /// <summary>
        /// Ids without a Variable row update the caller's dictionary when one was given; all other
        /// ids go through ProcessSettingVariableValue.
        /// </summary>
        public void SetVariableValue(int variableId, string variableValue) {
            if(_externalVariableValues != null && IsExternalVariable(variableId)) {
                _externalVariableValues[variableId] = variableValue;
            } else {
                ProcessSettingVariableValue(variableId, variableValue);
            }
        }

        /// <summary>
        /// For each variable with a default and no current value row, writes the default through
        /// SetVariableValue and sets the group's status to Unknown, creating the status row when
        /// needed.
        /// </summary>
        public void UpdateNullValuesWithDefault() {
            foreach (VariableDataEntryDataSet.VariableRow var in DataSet.Variable) {
                if(!var.IsDefaultValueNull()) {
                    VariableDataEntryDataSet.VariableValueRow row = _dataSet.VariableValue.FindByVariableId(var.VariableId);
                    if(row == null) {
                        SetVariableValue(var.VariableId, var.DefaultValue);
                        VariableDataEntryDataSet.VariableGroupStatusRow rowStatus = DataSet.VariableGroupStatus.FindByVariableGroupId(var.VariableGroupId);
                        if(rowStatus == null) rowStatus = CreateNewStatusRow(DataSet, var.VariableGroupId);
                        rowStatus.DataCompletionStatusId = (int)DataCompletionStatus.Unknown;
                    }
                }
            }
        }

        #endregion

        public Dictionary<string, VariableExpression> Expressions => _expressions;

        /// <summary>
        /// Looks up the group row by id and resolves it through the cache.
        /// </summary>
        private IVariableGroupExt GetVariableGroup(int variableGroupId) {
            VariableDataEntryDataSet.VariableGroupRow row = _dataSet.VariableGroup.FindByVariableGroupId(variableGroupId);
            return GetVariableGroup(row);
        }

        /// <summary>
        /// A cache hit returns the existing object; otherwise a VariableGroupExtImpl is built from
        /// the row and the data set and stored under its own VariableGroupId.
        /// </summary>
        private IVariableGroupExt GetVariableGroup(VariableDataEntryDataSet.VariableGroupRow variableGroupRow) {
            IVariableGroupExt variableGroup;
            if(_variableGroupCache.TryGetValue(variableGroupRow.VariableGroupId, out variableGroup)) {
                return variableGroup;
            }

            variableGroup = new VariableGroupExtImpl(variableGroupRow, _dataSet);
            _variableGroupCache.Add(variableGroup.VariableGroupId, variableGroup);
            return variableGroup;
        }

        /// <summary>
        /// Returns the current value row or, failing that, the single deleted row for the id, so a
        /// value cleared earlier is revived and edited rather than duplicated by a new row.
        /// </summary>
        private static VariableDataEntryDataSet.VariableValueRow GetValueRow(VariableDataEntryDataSet variableDataSet, int variableId) {
            VariableDataEntryDataSet.VariableValueRow row = variableDataSet.VariableValue.FindByVariableId(variableId);
            if(row == null) {
                string filter = "VariableId=" + variableId;
                DataRow[] rows = variableDataSet.VariableValue.Select(filter, string.Empty, DataViewRowState.Deleted);
                if(rows.Length == 1) {
                    row = (VariableDataEntryDataSet.VariableValueRow)rows[0];
                }
            }
            return row;
        }

        /// <summary>
        /// Parses the current value as a decimal with NumberStyles.Float in the current culture and
        /// looks up the pick-list element with that value for this variable; its display name is
        /// stored as NewPickListValue. For example, value "2" looks up element (variableId, 2). An
        /// empty value or no match leaves the field unchanged.
        /// </summary>
        private static void SetNewPickListTextOnVariableValueRow(VariableDataEntryDataSet.VariableValueRow row, VariableDataEntryDataSet variableDataSet, int variableId) {
            string value = row.VariableValue;
            if(StringUtils.IsEmpty(value)) return;

            decimal price = decimal.Parse(value, System.Globalization.NumberStyles.Float);
            VariableDataEntryDataSet.VariablePickListElementRow pickListRow = variableDataSet.VariablePickListElement.FindByVariableIdVariablePickListElementValue(variableId, price);
            if(pickListRow != null) row.NewPickListValue = pickListRow.DisplayName;
        }

        /// <summary>
        /// Does the same lookup on the original version of the value column, filling
        /// OldPickListValue with the text the value had before the pending edit.
        /// </summary>
        private static void SetOldPickListTextOnVariableValueRow(VariableDataEntryDataSet.VariableValueRow row, VariableDataEntryDataSet variableDataSet, int variableId) {
            DataColumn var2Column = variableDataSet.GetVariableValueColumn();
            string value = row.GetOriginalStringValue(var2Column);
            if(StringUtils.IsEmpty(value)) return;

            decimal price = decimal.Parse(value, System.Globalization.NumberStyles.Float);
            VariableDataEntryDataSet.VariablePickListElementRow pickListRow = variableDataSet.VariablePickListElement.FindByVariableIdVariablePickListElementValue(variableId, price);
            if(pickListRow != null) row.OldPickListValue = pickListRow.DisplayName;
        }

        /// <summary>
        /// Builds a status row for the group: it copies identity and category from the group row,
        /// plus the encounter, project and subject ids when present, then adds the row to the table
        /// so later Find calls see it.
        /// </summary>
        private VariableDataEntryDataSet.VariableGroupStatusRow CreateNewStatusRow(VariableDataEntryDataSet dataSet, int variableGroupId) {
            VariableDataEntryDataSet.VariableGroupRow var = dataSet.VariableGroup.FindByVariableGroupId(variableGroupId);

            VariableDataEntryDataSet.VariableGroupStatusRow row = dataSet.VariableGroupStatus.NewVariableGroupStatusRow();
            row.VariableGroupId = variableGroupId;
            row.VariableGroupIdentity = var.VariableGroupIdentity;
            row.CategoryId = var.CategoryId;
            if(!EncounterId.IsNull) row.EncounterId = EncounterId.Value;
            if(ProjectId != null) row.ProjectId = ProjectId.Value;
            if(!SubjectId.IsNull) row.SubjectId = SubjectId.Value;
            dataSet.VariableGroupStatus.AddVariableGroupStatusRow(row);
            return row;
        }

        /// <summary>
        /// Central write path for values held in the data set. Calculated numeric variables are
        /// never written. With an existing row, an empty value deletes it and a non-empty value
        /// updates it; with no row, a non-empty value creates one and an empty value does nothing.
        /// Last, any pending change in a signed group is reverted.
        /// </summary>
        private void ProcessSettingVariableValue(int variableId, string variableValue) {
            VariableDataEntryDataSet variableDataSet = _dataSet;
            VariableDataEntryDataSet.VariableRow variableRow = variableDataSet.Variable.FindByVariableId(variableId);
            VariableType variableType = VariableType.GetByInt(variableRow.VariableTypeId);
            if(variableType == VariableType.NUMERIC_CALCULATION)
                return;

            VariableDataEntryDataSet.VariableValueRow variableValueRow = GetValueRow(variableDataSet, variableId);
            if(variableValueRow != null) {
                if(StringUtils.IsEmpty(variableValue)) {
                    // A loaded row keeps its audit data through the delete: the user id and old
                    // pick-list text are set first, then AcceptChanges folds them into the
                    // original version before Delete, because the original version is the only one
                    // a Deleted row exposes.
                    if(variableValueRow.RowState == DataRowState.Unchanged || variableValueRow.RowState == DataRowState.Modified) {
                        variableValueRow.LastUpdateUserId = _userId;
                        if(variableType.IsCategorical()) {
                            SetOldPickListTextOnVariableValueRow(variableValueRow, variableDataSet, variableId);
                        }
                        variableValueRow.AcceptChanges();
                        variableValueRow.Delete();
                    } else {
                        // Delete turns an Added row into a detached one; a row that is already
                        // detached is left alone.
                        if(variableValueRow.RowState != DataRowState.Detached)
                            variableValueRow.Delete();
                    }
                } else {
                    // Typing a value after clearing it reuses the deleted row: RejectChanges
                    // restores the row so it can be edited again.
                    if(variableValueRow.RowState == DataRowState.Deleted) variableValueRow.RejectChanges();
                    DataColumn column = variableType == VariableType.MEMO ? variableDataSet.GetVariableValueMemoColumn() : variableDataSet.GetVariableValueColumn();
                    // Numeric input is parsed as decimal. The user id and, for categorical types,
                    // the old and new pick-list texts are updated only when
                    // SetDecimalOnStringValue reports a change.
                    if(variableType.HasNumericValue()) {
                        decimal dvalue = decimal.Parse(variableValue, System.Globalization.NumberStyles.Float);
                        bool changed = variableValueRow.SetDecimalOnStringValue(column, dvalue);
                        if(changed) {
                            variableValueRow.SetIntValue(variableDataSet.GetLastUpdateUserIdColumn(), _userId);

                            if(variableType.IsCategorical()) {
                                SetOldPickListTextOnVariableValueRow(variableValueRow, variableDataSet, variableId);
                                SetNewPickListTextOnVariableValueRow(variableValueRow, variableDataSet, variableId);
                            }
                        }
                    } else {
                        // Dates are stored in neutral form, and the getters convert them back to
                        // the current culture.
                        if(variableType == VariableType.DATE) {
                            variableValue = DateUtils.ConvertCurrentCultureDateToNeutral(variableValue);
                        }
                        bool changed = variableValueRow.SetStringValue(column, variableValue);
                        if(changed) {
                            variableValueRow.SetIntValue(variableDataSet.GetLastUpdateUserIdColumn(), _userId);
                        }
                    }
                }
            } else {
                // The new row takes the project and subject when set, and the category of the
                // variable's group.
                if(!StringUtils.IsEmpty(variableValue)) {
                    variableValueRow = variableDataSet.VariableValue.NewVariableValueRow();
                    variableValueRow.VariableId = variableId;
                    if(ProjectId != null) variableValueRow.ProjectId = ProjectId.Value;
                    if (!SubjectId.IsNull) variableValueRow.SubjectId = SubjectId.Value;
                    variableValueRow.CategoryId = variableDataSet.VariableGroup.FindByVariableGroupId(variableRow.VariableGroupId).CategoryId;
                    if(variableType == VariableType.MEMO) {
                        variableValueRow.Memo = variableValue;
                    } else {
                        // Numeric input for a new row is re-rendered through decimal, so for
                        // example "1e2" is stored as "100".
                        variableValue = variableType.HasNumericValue() ? decimal.Parse(variableValue, System.Globalization.NumberStyles.Float).ToString() : variableValue;
                        // Categorical values also get their NewPickListValue text, and dates are
                        // converted to neutral form before they are stored.
                        if(variableType.IsCategorical()) {
                            variableValueRow.VariableValue = variableValue;
                            SetNewPickListTextOnVariableValueRow(variableValueRow, variableDataSet, variableId);
                        } else {
                            if(variableType == VariableType.DATE) {
                                variableValue = DateUtils.ConvertCurrentCultureDateToNeutral(variableValue);
                            }
                            variableValueRow.VariableValue = variableValue;
                        }
                    }
                    variableValueRow.LastUpdateUserId = _userId;
                    variableDataSet.VariableValue.AddVariableValueRow(variableValueRow);
                }
            }

            // Runs after every path above. If the group is signed, RejectChanges undoes the
            // pending change (an Added row becomes detached), and the group is remembered so that
            // the status calculation reports it as Unknown.
            if(variableValueRow != null) {
                if(variableValueRow.RowState == DataRowState.Added
                    || variableValueRow.RowState == DataRowState.Deleted
                    || variableValueRow.RowState == DataRowState.Modified) {
                    if(IsVariableGroupSigned(variableRow.VariableGroupId)) {
                        variableValueRow.RejectChanges();
                        _signedVariableGroupsToStayUnknown.Add(variableRow.VariableGroupId);
                    }
                }
            }
        }

        /// <summary>
        /// Skips the write when the row already holds this status, so an unchanged status adds no
        /// edit to the row.
        /// </summary>
        private static void SetDataCompletionStatus(VariableDataEntryDataSet.VariableGroupStatusRow variableGroupStatusRow, DataCompletionStatus status) {
            if(variableGroupStatusRow.IsDataCompletionStatusIdNull() || variableGroupStatusRow.DataCompletionStatusId != (int)status) {
                variableGroupStatusRow.DataCompletionStatusId = (int)status;
            }
        }
    }
}
