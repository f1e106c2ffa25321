/*
 * Wraps one row of a VariablePickListElement typed DataTable as a pick-list choice for a variable:
 * a numeric value, a display name, a display order and missing-value flags. For editing, the
 * object finds an existing row by identity in a table the caller holds. For creating, it appends a
 * row to that table after the last DisplayOrder of the same variable. CreateFromExportPickListRow
 * builds an element on a private empty table from an export row. Reads and writes go through
 * DataSetUtils with the user id given at construction. Equality and hash code depend only on the
 * element value, and sorting is handed to EntityUtils.CompareOrderedEntities.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Core;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Variables
{
    public sealed class VariablePickListElement : IPickListElement, IOrderedEntity, IComparable, IComparable<VariablePickListElement>
    {
        private readonly VariablePickListElementDataSet.VariablePickListElementRow _thisRow;
        private readonly VariablePickListElementDataSet.VariablePickListElementDataTable _dataTable;
        private readonly int _userId;

        /// <summary>
        ///     Call for editing the pick list.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="pickListElementIdentity"></param>
        /// <param name="pickListTable"></param>
        public VariablePickListElement(int userId, int pickListElementIdentity,
            VariablePickListElementDataSet.VariablePickListElementDataTable pickListTable)
        {
            _userId = userId;

            _dataTable = pickListTable;

            // _dataTable is set first because FindCurrentRow queries it; anything other than
            // exactly one matching row throws.
            _thisRow = FindCurrentRow(pickListElementIdentity);
        }

        /// <summary>
        ///     Call for creating a new pick list.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="variableIdentity"></param>
        /// <param name="pickListElementValue"></param>
        /// <param name="displayName"></param>
        /// <param name="dataTable"></param>
        public VariablePickListElement(int userId, int variableIdentity, double pickListElementValue,
            string displayName, VariablePickListElementDataSet.VariablePickListElementDataTable dataTable)
        {
            _userId = userId;

           var displayOrder = 1;

            // Deleted rows are skipped because reading a column of a Deleted row throws
            // DeletedRowInaccessibleException; only rows of the same variable count.
            var rows = dataTable.Where(p => p.RowState != DataRowState.Deleted &&
                                            p.VariableIdentity == variableIdentity);

            if (rows.Any())
            {
                // The new element goes after the current last one. With existing orders 1, 2 and 4
                // for this variable the new row gets 5, and with none it keeps 1. Gaps are not
                // filled.
                displayOrder = rows.Max(p => p.DisplayOrder) + 1;
            }

            var row = dataTable.NewVariablePickListElementRow();

            row.VariableIdentity = variableIdentity;
            // Copies whatever value the new row already holds in its identity column, so a fresh
            // element starts with its id equal to its identity; Revision starts at 1.
            row.VariablePickListElementId = row.VariablePickListElementIdentity;
            row.Revision = 1;
            row.VariablePickListElementValue = pickListElementValue;
            row.DisplayName = displayName;
            row.DisplayOrder = displayOrder;
            row.IsMissingValue = false;
            // The text column is kept in step with IsMissingValue and is also updated by its
            // setter.
            row.IsMissingValueText = "No";
            row.LastUpdateUserId = userId;
            // These values are set on the typed row directly rather than through DataSetUtils, and
            // the row only joins the table at AddVariablePickListElementRow below.
            row.LastUpdateDate = DateTime.Now;

            dataTable.AddVariablePickListElementRow(row);

            _thisRow = row;

            _dataTable = dataTable;
        }

        public void Delete(bool isParentDeleted)
        {
            if (_thisRow != null && _thisRow.RowState != DataRowState.Detached)
            {
                // An unsaved Added row is removed at once and becomes Detached; a saved row
                // becomes Deleted and stays in the table as a pending delete.
                _thisRow.Delete();
                // With the parent going away, AcceptChanges drops the Deleted row from the table
                // so that it carries no delete of its own; the state check skips rows that Delete
                // already detached.
                if (isParentDeleted)
                {
                    if (_thisRow.RowState == DataRowState.Deleted)
                    {
                        _thisRow.AcceptChanges();
                    }
                }
            }
        }

        private VariablePickListElementDataSet.VariablePickListElementRow FindCurrentRow(int pickListElementIdentity)
        {
            // Filter text such as VariablePickListElementIdentity=7; Select with only a filter
            // leaves out Deleted rows.
            string query = "VariablePickListElementIdentity=" + pickListElementIdentity;

            var pickListElementRows = _dataTable.Select(query);

            if (pickListElementRows.Length != 1)
            {
                throw new Exception("Could not find PickListElementId: " + pickListElementIdentity);
            }

            return (VariablePickListElementDataSet.VariablePickListElementRow) pickListElementRows[0];
        }

        public static VariablePickListElement CreateFromExportPickListRow(
            DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow row)
        {
            // The element gets user id -1 and a new table of its own, so it shares rows with no
            // other dataset. That table is empty, so the constructor computes DisplayOrder 1, and
            // the object initializer then overwrites it with the export row's DisplayOrder through
            // the setter.
            return new VariablePickListElement(-1, row.VariableId,
                row.VariablePickListElementValue, row.DisplayName,
                new VariablePickListElementDataSet.VariablePickListElementDataTable())
            {
                DisplayOrder = row.DisplayOrder
            };
        }

        #region IPickListElement Members

        public Identity PickListElementIdentity
        {
            // The column holds an int, and the getter casts it to Identity.
            get => (Identity)DataSetUtils.GetIntValue(_thisRow, _dataTable.VariablePickListElementIdentityColumn);

            set => DataSetUtils.SetIntValue(_thisRow, _dataTable.VariablePickListElementIdentityColumn, value,
                _dataTable.LastUpdateUserIdColumn, _userId);
        }

        public int PickListElementId
        {
            get => DataSetUtils.GetIntValue(_thisRow, _dataTable.VariablePickListElementIdColumn);

            set => DataSetUtils.SetIntValue(_thisRow, _dataTable.VariablePickListElementIdColumn, value,
                _dataTable.LastUpdateUserIdColumn, _userId);
        }

        public int Revision
        {
            get => DataSetUtils.GetIntValue(_thisRow, _dataTable.RevisionColumn);

            set => DataSetUtils.SetIntValue(_thisRow, _dataTable.RevisionColumn, value,
                _dataTable.LastUpdateUserIdColumn, _userId);
        }

        public Identity VariableIdentity
        {
            get => (Identity)DataSetUtils.GetIntValue(_thisRow, _dataTable.VariableIdentityColumn);

            set => DataSetUtils.SetIntValue(_thisRow, _dataTable.VariableIdentityColumn, value,
                _dataTable.LastUpdateUserIdColumn, _userId);
        }

        public double PickListElementValue
        {
            get => DataSetUtils.GetDoubleValue(_thisRow, _dataTable.VariablePickListElementValueColumn);

            set => DataSetUtils.SetDoubleValue(_thisRow, _dataTable.VariablePickListElementValueColumn, value,
                _dataTable.LastUpdateUserIdColumn, _userId);
        }

        public string DisplayName
        {
            get => DataSetUtils.GetStringValue(_thisRow, _dataTable.DisplayNameColumn);

            set => DataSetUtils.SetStringValue(_thisRow, _dataTable.DisplayNameColumn, value,
                _dataTable.LastUpdateUserIdColumn, _userId);
        }

        /// <summary>
        /// Reads the same column as VariableIdentity, returned as a plain int and read-only.
        /// </summary>
        public int VariableId => DataSetUtils.GetIntValue(_thisRow, _dataTable.VariableIdentityColumn);

        [MaxLength(3000)]
        public string DataEntryOverride
        {
            get => DataSetUtils.GetStringValue(_thisRow, _dataTable.DataEntryOverrideColumn);

            set => DataSetUtils.SetStringValue(_thisRow, _dataTable.DataEntryOverrideColumn, value,
                _dataTable.LastUpdateUserIdColumn, _userId);
        }

        public int DisplayOrder
        {
            get => DataSetUtils.GetIntValue(_thisRow, _dataTable.DisplayOrderColumn);

            set => DataSetUtils.SetIntValue(_thisRow, _dataTable.DisplayOrderColumn, value,
                _dataTable.LastUpdateUserIdColumn, _userId);
        }

        /// <summary>
        /// A plain auto-property held on this object, not in the row, so a new wrapper built for
        /// the same row starts without it.
        /// </summary>
        public double? DisplayOrderNew { get; set; }

        public bool IsMissingValue
        {
            get => DataSetUtils.GetBooleanValue(_thisRow, _dataTable.IsMissingValueColumn);

            set
            {
                // IsMissingValueText is updated only when SetBooleanValue returns true, which
                // keeps the Yes/No text matched to the flag set here.
                if (DataSetUtils.SetBooleanValue(_thisRow, _dataTable.IsMissingValueColumn, value,
                    _dataTable.LastUpdateUserIdColumn, _userId))
                {
                    _thisRow.IsMissingValueText = value ? "Yes" : "No";
                }
            }
        }

        public string GlobalId
        {
            get => DataSetUtils.GetStringValue(_thisRow, _dataTable.GlobalIdColumn);

            set => DataSetUtils.SetStringValue(_thisRow, _dataTable.GlobalIdColumn,
                value, _dataTable.LastUpdateUserIdColumn, _userId);
        }

        public string CurrentVariablePickListElementGlobalId
        {
            get => DataSetUtils.GetStringValue(_thisRow, _dataTable.CurrentVariablePickListElementGlobalIdColumn);

            set => DataSetUtils.SetStringValue(_thisRow, _dataTable.CurrentVariablePickListElementGlobalIdColumn,
                value, _dataTable.LastUpdateUserIdColumn, _userId);
        }

        #endregion

        public override bool Equals(object objectToCompare)
        {
            // Two elements are equal when their PickListElementValue doubles are equal, whatever
            // their names, orders or variables; an argument of another type fails the cast, and
            // null throws when its value is read.
            var picklistValue = (VariablePickListElement)objectToCompare;
            return PickListElementValue == picklistValue.PickListElementValue;
        }

        // used by bgGridListWidget binding to compare value to value from
        // getValueAndDisplay system function which returns the pick list
        // display name rather than the underlying picklist value
        public override int GetHashCode()
        {
            return PickListElementValue.GetHashCode();
        }

        public int CompareTo(VariablePickListElement y)
        {
            // Ordering is handed to EntityUtils.CompareOrderedEntities and does not use the value
            // that Equals compares.
            return EntityUtils.CompareOrderedEntities(this, y);
        }

        public int CompareTo(object obj)
        {
            // An argument of another type fails the cast with InvalidCastException.
            return CompareTo((VariablePickListElement)obj);
        }

        #region Nested type: ClassMetadata

        public ClassMetadata Metadata => ClassMetadata.Instance;

        #endregion

        public override string ToString()
        {
            // Value first, then name: a value of 2 named Moderate gives "2 - Moderate".
            return $"{PickListElementValue} - {DisplayName}";
        }

        /// <summary>
        /// Singleton metadata, reached through Metadata. DataEntryOverride is the only field
        /// without [Required], and it passes false where the others pass true; its 3000 matches the
        /// MaxLength on the property.
        /// </summary>
        public class ClassMetadata
        {
            private ClassMetadata()
            {
            }

            public static ClassMetadata Instance => _instance;

            private static readonly ClassMetadata _instance = new ClassMetadata();

            [Required]
            public PropertyMetadata VariablePickListElementIdentity = new PropertyMetadata(
                "VariablePickListElementIdentity", true, null, typeof(int), false);

            [Required]
            public PropertyMetadata VariablePickListElementId = new PropertyMetadata("VariablePickListElementId",
                true, null, typeof(int), false);

            [Required]
            public PropertyMetadata Revision = new PropertyMetadata("Revision", true, null, typeof(int), false);

            [Required]
            public PropertyMetadata VariableIdentity = new PropertyMetadata("VariableIdentity", true,
                null, typeof(int), false);

            [Required]
            public PropertyMetadata VariablePickListElementValue = new PropertyMetadata(
                "VariablePickListElementValue", true, null, typeof(double), false);

            [Required]
            public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", true,
                256, typeof(string), false);

            public PropertyMetadata DataEntryOverride = new PropertyMetadata("DataEntryOverride", false,
                3000, typeof(string), false);

            [Required]
            public PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true,
                null, typeof(int), false);

            [Required]
            public PropertyMetadata IsMissingValue = new PropertyMetadata("IsMissingValue", true,
                null, typeof(bool), false);

            [Required]
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true,
                null, typeof(int), false);

            [Required]
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true,
                null, typeof(DateTime), false);
        }
    }
}
