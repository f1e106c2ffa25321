/*
 * Abstract base for the variable groups of one category, held in a
 * VariableGroupLinkDataSet.VariableGroupDataTable. The table is either created empty or supplied
 * by the caller, and it can be swapped through DataTable. The set offers lookups by identity or id
 * and reports whether rows were added or deleted since the table last accepted changes.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Variables
{
    public abstract class VariableGroupSet
    {
        /// <summary>
        /// Shared with subclasses and replaceable through DataTable, so it can become null.
        /// </summary>
        protected VariableGroupLinkDataSet.VariableGroupDataTable _dataTable;

        protected int _userId;

        public VariableGroupCategory Category { get; }

        protected VariableGroupSet(int userId, VariableGroupCategory category)
        {
            _userId = userId;
            Category = category;
            _dataTable = new VariableGroupLinkDataSet.VariableGroupDataTable();
        }

        protected VariableGroupSet(int userId, VariableGroupCategory category, VariableGroupLinkDataSet.VariableGroupDataTable dataTable)
        {
            _userId = userId;
            Category = category;
            _dataTable = dataTable;
        }


        /// <summary>
        /// Uses the typed table's key lookup on identity, which returns null when no row matches.
        /// </summary>
        public VariableGroupLinkDataSet.VariableGroupRow FindVariableGroupRow(int variableGroupIdentity)
        {
            return _dataTable.FindByVariableGroupIdentity(variableGroupIdentity);
        }

        public VariableGroupLinkDataSet.VariableGroupRow FindVariableGroupRowById(int variableGroupId)
        {
            // Skips deleted rows, since their fields cannot be read. SingleOrDefault returns null
            // when nothing matches but throws if two live rows share the id.
            var variableGroup = _dataTable.Where(v => v.RowState != DataRowState.Deleted && v.VariableGroupId == variableGroupId).SingleOrDefault();
            return variableGroup;
        }

        /// <summary>
        /// True as soon as any row is in the Added state, meaning it has not yet been accepted.
        /// </summary>
        public bool HaveVariableGroupsBeenAdded
        {
            get
            {
                foreach (VariableGroupLinkDataSet.VariableGroupRow row in _dataTable)
                {
                    if (row.RowState == DataRowState.Added) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Finds rows removed from the set but still held until changes are accepted.
        /// </summary>
        public bool HaveVariableGroupsBeenDeleted
        {
            get
            {
                foreach (VariableGroupLinkDataSet.VariableGroupRow row in _dataTable)
                {
                    if (row.RowState == DataRowState.Deleted) return true;
                }

                return false;
            }
        }

        public int RowCount
        {
            get
            {
                // Only RowCount guards against a null table; the other members throw if DataTable
                // was set to null.
                if (_dataTable == null) return 0;
                return _dataTable.Count;
            }
        }

        public VariableGroupLinkDataSet.VariableGroupDataTable DataTable
        {
            get => _dataTable;
            set => _dataTable = value;
        }

        public List<VariableGroupLinkDataSet.VariableGroupRow> AsList()
        {
            // Includes rows in every state, deleted ones as well.
            return _dataTable.ToList();
        }

        #region Virtual methods

        protected abstract void SetId(DataRow row);

        #endregion
    }
}
