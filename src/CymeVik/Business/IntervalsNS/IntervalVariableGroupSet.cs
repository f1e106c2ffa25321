/*
 * Holds the variable groups linked to one interval as rows of a typed DataTable inherited from
 * VariableGroupSet. Its methods add, restore, edit, delete and renumber links, and the row states
 * track the changes for a later save. Lookups and counts skip deleted and detached rows;
 * GetVariableGroupIds also reports deleted rows through their original values. Each link has an
 * interval display order that may be null, in which case its general display order stands in.
 * ResetAllVariableGroupsDisplayOrder sorts by that effective order and rewrites both orders as
 * 1..n.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.IntervalsNS
{
    public sealed class IntervalVariableGroupSet : VariableGroupSet
    {
        /// <summary>
        /// Written onto each new row by SetId, so the link belongs to this interval.
        /// </summary>
        private readonly int _intervalId;

        /// <summary>
        /// Deleted rows stay in the table until changes are accepted, so both flags filter by row
        /// state.
        /// </summary>
        public bool HasIntervalVariableGroups => _dataTable.Any(ivg => ivg.RowState != DataRowState.Deleted && ivg.RowState != DataRowState.Detached);
        public bool HasAnyVariableGroupsForSubjectDataEntry => _dataTable.Any(ivg => ivg.RowState != DataRowState.Deleted && ivg.RowState != DataRowState.Detached && ivg.AllowSubjectsToEnterData);

        public IntervalVariableGroupSet(int userId, int intervalId)
            : base(userId, VariableGroupCategory.Interval)
        {
            _intervalId = intervalId;
        }

        public IntervalVariableGroupSet(int userId, int intervalId, VariableGroupLinkDataSet.VariableGroupDataTable dataTable)
            : base(userId, VariableGroupCategory.Interval, dataTable)
        {
            _intervalId = intervalId;
        }

        /// <summary>
        /// Stamps the interval id; AddVariableGroupToInterval calls it on each new row.
        /// </summary>
        protected override void SetId(DataRow row)
        {
            ((VariableGroupLinkDataSet.VariableGroupRow)row).IntervalId = _intervalId;
        }


        public IList<int> GetVariableGroupIds()
        {
            var ids = new List<int>();
            foreach (VariableGroupLinkDataSet.VariableGroupRow row in _dataTable)
            {
                // A deleted row's current values cannot be read, so its id comes from the original
                // version; deleted links are still listed.
                ids.Add(row.RowState == DataRowState.Deleted
                    ? (int) row[_dataTable.VariableGroupIdColumn, DataRowVersion.Original]
                    : row.VariableGroupId);
            }
            return ids;
        }

        /// <summary>
        /// Adds a link with zero reward points, ordered after the current highest interval order.
        /// </summary>
        public VariableGroupLinkDataSet.VariableGroupRow AddVariableGroupToInterval(int variableGroupId, int categoryId)
        {
            return AddVariableGroupToInterval(variableGroupId, categoryId, null, null);
        }

        public VariableGroupLinkDataSet.VariableGroupRow AddVariableGroupToInterval(int variableGroupId, int categoryId, int? displayOrder, int? rewardPoints)
        {
            // Re-adding a link deleted in this session restores its original row instead of adding
            // a second one. The new category, order and points are not applied, and null is
            // returned.
            if (ResetIfAddedRowThatWasDeleted(variableGroupId))
            {
                return null;
            }

            var addedVariableGroup = FindVariableGroupRowById(variableGroupId);
            // A live link for the group already exists, so nothing is added and null signals this.
            if (addedVariableGroup != null)
            {
                return null;
            }

            // Without an explicit order the new row goes after the highest live interval order, e.g.
            // orders 1, 2 and 5 give 6; an empty set gives 1.
            double newIntervalDisplayOrder =
                displayOrder ??
                (_dataTable.Any(vg => vg.RowState != DataRowState.Deleted && vg.RowState != DataRowState.Detached)
                     ? _dataTable.Where(vg => vg.RowState != DataRowState.Deleted && vg.RowState != DataRowState.Detached).Max(vg => GetIntervalDisplayOrder(vg))
                     : 0) + 1;
            var newRow = _dataTable.NewVariableGroupRow();
            SetId(newRow);
            newRow.VariableGroupIdentity = variableGroupId;
            newRow.VariableGroupId = variableGroupId;
            newRow.RewardPoints = rewardPoints ?? 0;
            // A new link does not let subjects enter data until SetAllowSubjectsToEnterData says so;
            // the typed column would otherwise read as null and throw.
            newRow.AllowSubjectsToEnterData = false;
            newRow.IntervalDisplayOrder = newIntervalDisplayOrder;
            newRow.CategoryId = categoryId;
            newRow.LastUpdateUserId = _userId;

            // The row enters the table in Added state, so it is inserted on save; deleting it
            // before the save removes it outright.
            _dataTable.AddVariableGroupRow(newRow);

            return newRow;
        }


        public void SetAllowSubjectsToEnterData(int variableGroupId, bool allowSubjectsToEnterData)
        {
            // Unknown or deleted ids are ignored without error; the same holds for the other
            // setters below.
            var variableGroupRow = GetVariableGroupRowById(variableGroupId);
            if (variableGroupRow == null)
            {
                return;
            }
            variableGroupRow.SetBooleanValue(_dataTable.AllowSubjectsToEnterDataColumn, allowSubjectsToEnterData, _dataTable.LastUpdateUserIdColumn, _userId);
        }

        public void SetNewIntervalDisplayOrder(int variableGroupId, double newDisplayOrder)
        {
            var variableGroupRow = GetVariableGroupRowById(variableGroupId);
            if (variableGroupRow == null)
            {
                return;
            }
            variableGroupRow.SetDoubleValue(_dataTable.IntervalDisplayOrderColumn, newDisplayOrder, _dataTable.LastUpdateUserIdColumn, _userId);
        }

        public void SetRewardPoints(int variableGroupId, int rewardPoints)
        {
            var variableGroupRow = GetVariableGroupRowById(variableGroupId);
            if (variableGroupRow == null)
            {
                return;
            }
            variableGroupRow.SetIntValue(_dataTable.RewardPointsColumn, rewardPoints, _dataTable.LastUpdateUserIdColumn, _userId);
        }

        public VariableGroupLinkDataSet.VariableGroupRow GetVariableGroupRowById(int variableGroupId)
        {
            // The row-state test runs first, so deleted rows, whose current values throw when
            // read, are never asked for their id. SingleOrDefault throws if two live rows share an
            // id.
            return _dataTable.SingleOrDefault(vg => vg.RowState != DataRowState.Deleted && vg.VariableGroupId == variableGroupId);
        }

        public void ResetAllVariableGroupsDisplayOrder()
        {
            // Deleted rows are sorted too. Their order reads as int.MaxValue, so they fall to the
            // end and the live rows get consecutive numbers starting at 1.
            var intervalVariableGroups = _dataTable.ToList();
            intervalVariableGroups.Sort(CompareVariableGroupRows);

            for (var i = 0; i < intervalVariableGroups.Count; ++i)
            {
                var vg = intervalVariableGroups[i];
                if (vg.RowState != DataRowState.Deleted && vg.RowState != DataRowState.Detached)
                {
                    // Assigning a column marks an unchanged row as modified even when the value is
                    // the same. A row that already held i+1 in both orders is therefore accepted
                    // back to Unchanged and not saved again. For example, with live orders 1 and
                    // 3, the first row stays Unchanged and the second becomes 2 and stays
                    // Modified.
                    var unModified = vg.RowState == DataRowState.Unchanged && vg.DisplayOrder == i + 1
                        && !vg.IsIntervalDisplayOrderNull() && vg.IntervalDisplayOrder == i + 1;
                    vg.DisplayOrder = i + 1;
                    vg.IntervalDisplayOrder = i + 1;
                    if (unModified)
                    {
                        vg.AcceptChanges();
                    }
                }
            }
        }

        internal bool Delete(int variableGroupId)
        {
            var variableGroupRow = GetVariableGroupRowById(variableGroupId);
            if (variableGroupRow != null)
            {
                // A row added since the last accept is removed outright; an existing row is marked
                // Deleted so that the delete is saved.
                variableGroupRow.Delete();
                return true;
            }
            return false;
        }

        private bool ResetIfAddedRowThatWasDeleted(int variableGroupId)
        {
            foreach (VariableGroupLinkDataSet.VariableGroupRow vgLink in _dataTable)
            {
                if (vgLink.RowState == DataRowState.Deleted)
                {
                    var vgIdColumn = _dataTable.VariableGroupIdColumn;
                    var id = (int) vgLink[vgIdColumn, DataRowVersion.Original];
                    if (id == variableGroupId)
                    {
                        // RejectChanges returns the row to Unchanged with its original values,
                        // undoing the pending delete.
                        vgLink.RejectChanges();
                        return true;
                    }
                }
            }
            return false;
        }

        private static int CompareVariableGroupRows(VariableGroupLinkDataSet.VariableGroupRow row1, VariableGroupLinkDataSet.VariableGroupRow row2)
        {
            // The primary key is the effective interval order, so deleted rows, which read as
            // int.MaxValue, sort last.
            var displayOrderComparison = GetIntervalDisplayOrder(row1).CompareTo(GetIntervalDisplayOrder(row2));
            if (displayOrderComparison != 0)
            {
                return displayOrderComparison;
            }

            // Keep the interval variable group display order unchanged if it hasn't been modified. 
            var isIntervalOrderModified1 = Math.Abs(GetIntervalDisplayOrder(row1) - GetDisplayOrder(row1)) > 0.0001;
            var isIntervalOrderModified2 = Math.Abs(GetIntervalDisplayOrder(row2) - GetDisplayOrder(row2)) > 0.0001;
            // Orders within 0.0001 of each other count as unmoved. For example, take two rows at
            // interval order 2, one with DisplayOrder 2 and one with DisplayOrder 5. The second
            // counts as moved and sorts first, so after renumbering it gets 2 and the other gets
            // 3.
            if (!isIntervalOrderModified1 && isIntervalOrderModified2)
            {
                return 1;
            }
            if (isIntervalOrderModified1 && !isIntervalOrderModified2)
            {
                return -1;
            }

            // Keep the latest added or project variable group display order unchanged. 
            return GetProjectDisplayOrder(row1).CompareTo(GetProjectDisplayOrder(row2));
        }

        private static double GetIntervalDisplayOrder(VariableGroupLinkDataSet.VariableGroupRow row)
        {
            if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
            {
                return int.MaxValue;
            }

            // An interval order that was never set falls back to the row's general display order.
            return !row.IsIntervalDisplayOrderNull() ? row.IntervalDisplayOrder : GetDisplayOrder(row);
        }

        private static int GetProjectDisplayOrder(VariableGroupLinkDataSet.VariableGroupRow row)
        {
            if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
            {
                // Links without a project display order sort after those that have one.
                return !row.IsProjectDisplayOrderNull() ? row.ProjectDisplayOrder : int.MaxValue;
            }
            return int.MaxValue;
        }

        private static int GetDisplayOrder(VariableGroupLinkDataSet.VariableGroupRow row)
        {
            if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
            {
                return row.DisplayOrder;
            }
            return int.MaxValue;
        }
    }
}
