/*
 * Wraps one row of a VariableMissingValue typed DataTable as a missing-value range (a begin and an
 * end double) with a display name and order for a variable. One constructor finds an existing row
 * by id in a table the caller already holds. The other builds a new row and adds it to the given
 * table. Either way the object and the table share that row, and every property reads or writes it
 * directly. Setters go through DataSetUtils with the last-update user column and the user id given
 * at construction. Instances sort by DisplayOrder, and Delete takes the row out of the shared
 * table.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using CymeVik.Common.Core.Entities;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Variables
{
    public sealed class VariableMissingValue : IMissingValue, IComparable, IComparable<VariableMissingValue>
    {
        /// <summary>
        /// Shared with the caller: rows added or deleted here show up in that table, and the
        /// getters and setters use its column objects.
        /// </summary>
        private readonly VariableMissingValueDataSet.VariableMissingValueDataTable _dataTable;
        private readonly VariableMissingValueDataSet.VariableMissingValueRow _thisRow;
        /// <summary>
        /// User id passed to every DataSetUtils setter together with the last-update user column.
        /// </summary>
        private readonly int _userId;

        /// <summary>
        /// BeginValue and EndValue are read-only views of MissingValueBegin and MissingValueEnd,
        /// and VariableId does the same for VariableIdentity.
        /// </summary>
        public double BeginValue => MissingValueBegin;

        public string DisplayName
        {
            get => DataSetUtils.GetStringValue(_thisRow, _dataTable.DisplayNameColumn);

            set => DataSetUtils.SetStringValue(_thisRow, _dataTable.DisplayNameColumn, value,
                _dataTable.LastUpdateUserIdColumn, _userId);
        }

        public int DisplayOrder
        {
            get => DataSetUtils.GetIntValue(_thisRow, _dataTable.DisplayOrderColumn);

            set => DataSetUtils.SetIntValue(_thisRow, _dataTable.DisplayOrderColumn, value,
                _dataTable.LastUpdateUserIdColumn, _userId);
        }

        public double EndValue => MissingValueEnd;

        public ClassMetadata Metadata => ClassMetadata.Instance;

        public double MissingValueBegin
        {
            get => DataSetUtils.GetDoubleValue(_thisRow, _dataTable.MissingValueBeginColumn);

            set => DataSetUtils.SetDoubleValue(_thisRow, _dataTable.MissingValueBeginColumn, value,
                _dataTable.LastUpdateUserIdColumn, _userId);
        }

        public double MissingValueEnd
        {
            get => DataSetUtils.GetDoubleValue(_thisRow, _dataTable.MissingValueEndColumn);

            set => DataSetUtils.SetDoubleValue(_thisRow, _dataTable.MissingValueEndColumn, value,
                _dataTable.LastUpdateUserIdColumn, _userId);
        }

        public int MissingValueId
        {
            get => DataSetUtils.GetIntValue(_thisRow, _dataTable.VariableMissingValueIdColumn);

            set => DataSetUtils.SetIntValue(_thisRow, _dataTable.VariableMissingValueIdColumn, value,
                _dataTable.LastUpdateUserIdColumn, _userId);
        }

        public int VariableId => VariableIdentity;

        public int VariableIdentity
        {
            // Read through the typed row accessor rather than DataSetUtils as the other getters
            // are; the setter still goes through DataSetUtils.
            get => _thisRow.VariableIdentity;

            set => DataSetUtils.SetIntValue(_thisRow, _dataTable.VariableIdentityColumn, value,
                _dataTable.LastUpdateUserIdColumn, _userId);
        }

        public string GlobalId {
            get => DataSetUtils.GetStringValue(_thisRow, _dataTable.GlobalIdColumn);
        
            set => DataSetUtils.SetStringValue(_thisRow, _dataTable.GlobalIdColumn,
                value, _dataTable.LastUpdateUserIdColumn, _userId);
        }

        /// <summary>
        ///     Call for editing the missing value
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="missingValueId"></param>
        /// <param name="missingValueTable"></param>
        public VariableMissingValue(int userId, int missingValueId, VariableMissingValueDataSet.VariableMissingValueDataTable missingValueTable)
        {
            // _dataTable must be assigned before FindCurrentRow runs, because it queries that
            // table; a missing or duplicated id throws here, so no object is built without a row.
            _userId = userId;
            _dataTable = missingValueTable;
            _thisRow = FindCurrentRow(missingValueId);
        }

        /// <summary>
        ///     Call for creating a new missing value
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="variableIdentity"></param>
        /// <param name="missingValueBegin"></param>
        /// <param name="missingValueEnd"></param>
        /// <param name="displayName"></param>
        /// <param name="dataTable"></param>
        public VariableMissingValue(int userId, int variableIdentity, double missingValueBegin, double missingValueEnd, string displayName,
            VariableMissingValueDataSet.VariableMissingValueDataTable dataTable)
        {
            _userId = userId;

            // The new row is detached with the table's schema and only joins the table at
            // AddVariableMissingValueRow; DisplayOrder, MissingValueId and GlobalId are not set
            // here.
            var row = dataTable.NewVariableMissingValueRow();

            row.VariableIdentity = variableIdentity;
            row.MissingValueBegin = missingValueBegin;
            row.MissingValueEnd = missingValueEnd;
            row.DisplayName = displayName;
            row.LastUpdateUserId = userId;
            // Local time, set on the typed row directly like the values above, so these first
            // values do not pass through DataSetUtils.
            row.LastUpdateDate = DateTime.Now;

            dataTable.AddVariableMissingValueRow(row);

            _thisRow = row;

            _dataTable = dataTable;
        }

        #region IComparable<VariableMissingValue> Members

        /// <summary>
        /// Orders by DisplayOrder alone, so two values with the same order compare as 0 whatever
        /// their ranges; a null other throws when its DisplayOrder is read.
        /// </summary>
        public int CompareTo(VariableMissingValue other)
        {
            return DisplayOrder.CompareTo(other.DisplayOrder);
        }

        public int CompareTo(object obj)
        {
            // An argument of any other type fails the cast with InvalidCastException.
            return CompareTo((VariableMissingValue) obj);
        }

        #endregion

        public void Delete(bool isParentDeleted)
        {
            // A Detached row belongs to no table, so there is nothing to delete.
            if (_thisRow != null && _thisRow.RowState != DataRowState.Detached)
            {
                // An Added row that was never saved is removed at once and becomes Detached; a row
                // loaded from the database becomes Deleted and stays in the table as a pending
                // delete.
                _thisRow.Delete();
                // When the parent is being deleted, AcceptChanges on the Deleted row drops it from
                // the table without leaving a delete of its own to send; the state check skips
                // rows that Delete already detached.
                if (isParentDeleted)
                {
                    if (_thisRow.RowState == DataRowState.Deleted)
                    {
                        _thisRow.AcceptChanges();
                    }
                }
            }
        }

        private VariableMissingValueDataSet.VariableMissingValueRow FindCurrentRow(int missingValueId)
        {
            // Filter text such as VariableMissingValueId=42; Select with only a filter leaves out
            // Deleted rows.
            string query = "VariableMissingValueId=" + missingValueId;

            var variableMissingValueRows = _dataTable.Select(query);

            // Zero matches and more than one match both throw.
            if (variableMissingValueRows.Length != 1)
            {
                throw new Exception("Could not find VariableMissingValueId: " + missingValueId);
            }

            return (VariableMissingValueDataSet.VariableMissingValueRow) variableMissingValueRows[0];
        }

        #region Nested type: ClassMetadata

        /// <summary>
        /// One shared instance, reached through Metadata; the private constructor stops any other
        /// from being created. Each field describes one column with a PropertyMetadata and is
        /// marked [Required].
        /// </summary>
        public class ClassMetadata
        {
            private ClassMetadata()
            {
            }

            public static ClassMetadata Instance => _instance;

            private static readonly ClassMetadata _instance = new ClassMetadata();

            [Required]
            public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", true,
                120, typeof(string), false);

            [Required]
            public PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true,
                null, typeof(int), false);

            [Required]
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true,
                null, typeof(DateTime), false);

            [Required]
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true,
                null, typeof(int), false);

            [Required]
            public PropertyMetadata MissingValueBegin = new PropertyMetadata("MissingValueBegin", true,
                null, typeof(double), false);

            [Required]
            public PropertyMetadata MissingValueEnd = new PropertyMetadata("MissingValueEnd", true,
                null, typeof(double), false);

            [Required]
            public PropertyMetadata VariableIdentity = new PropertyMetadata("VariableIdentity",
                true, null, typeof(int), false);

            [Required]
            public PropertyMetadata VariableMissingValueId = new PropertyMetadata("VariableMissingValueId",
                true, null, typeof(int), false);
        }

        #endregion
    }
}
