/*
 * Filters a list of subjects with a DataTable filter expression over per-subject variable values.
 * The engine keeps one in-memory table: the first call fixes its columns (SubjectId first, then
 * one per variable in order), and the first FilterSubjects call fills its rows. Later calls reuse
 * that table, whatever variables or subject list they pass. FilterSubjects runs the expression
 * with DataTable.Select and returns the SubjectId of each matching row. ValidateFilter runs the
 * same expression and reports any exception as a message instead.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace CymeVik.Business.Workspaces.Filtering
{
    public class SubjectFilterEngine
    {
        private const string SubjectIdColumnName = "SubjectId";

        /// <summary>
        /// Built lazily by GetDataTableToFilterAgainst and kept for the life of the engine, so
        /// every later call filters against the same schema and rows.
        /// </summary>
        private DataTable _dataTableToFilterAgainst;

        /// <summary>
        /// Set before the first fill so rows are added at most once per engine; later subject lists
        /// are ignored.
        /// </summary>
        private bool _tableHasValues;

        #region Public Methods

        /// <summary>
        /// Returns matching subject ids in the table's row order, and an empty list when nothing
        /// matches.
        /// </summary>
        public IList<int> FilterSubjects(string filter, IList<int> subjectIdList,
                                         IList<FilterVariable> variables)
        {
            AddValuesToFilterAgainst(subjectIdList, variables);

            DataTable table = GetDataTableToFilterAgainst(variables);

            // The filter uses DataTable expression syntax and refers to variables by their
            // TableColumnName.
            DataRow[] rows = table.Select(filter);

            IList<int> result = new List<int>(rows.Length);

            DataColumn subjectIdCol = table.Columns[SubjectIdColumnName];

            foreach (DataRow row in rows)
            {
                int subjectId = (int) row[subjectIdCol];
                result.Add(subjectId);
            }

            return result;
        }

        /// <summary>
        /// Returns null when the expression runs without error. It can run before any rows are
        /// added, since it only builds the table's columns.
        /// </summary>
        public string ValidateFilter(string filter, IEnumerable<FilterVariable> variables)
        {
            try
            {
                DataTable table = GetDataTableToFilterAgainst(variables);
                table.Select(filter);
            }
            catch (Exception ex)
            {
                return "Invalid Filter: " + ex.Message;
            }
            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Column order must match the row arrays built in AddValuesToFilterAgainst, where index 0
        /// holds the subject id.
        /// </summary>
        private static DataTable AddColumnsToFilterTable(IEnumerable<FilterVariable> variables)
        {
            DataTable table = new DataTable("FilterTable");

            table.Columns.Add(new DataColumn(SubjectIdColumnName, typeof (int)));
            foreach (FilterVariable fv in variables)
            {
                if (fv.IntervalId == -1)
                {
                    table.Columns.Add(fv.TableColumnName, fv.Type);
                }
                else
                {
                    table.Columns.Add(fv.TableColumnName, fv.Type);
                }
            }
            return table;
        }

        /// <summary>
        /// Values are matched by position: subject i gets GetConvertedValue(i) from each variable.
        /// For example, ids [7, 9] with variables a and b give rows {7, a(0), b(0)} and {9, a(1),
        /// b(1)}.
        /// </summary>
        private void AddValuesToFilterAgainst(IList<int> subjectIdList, IList<FilterVariable> variables)
        {
            if (_tableHasValues)
                return;

            _tableHasValues = true;

            DataTable table = GetDataTableToFilterAgainst(variables);

            for (int subjectIdRow = 0; subjectIdRow < subjectIdList.Count; subjectIdRow++)
            {
                // One slot per variable plus the leading subject id.
                object[] rowData = new object[variables.Count + 1];
                rowData[0] = subjectIdList[subjectIdRow];
                for (int c = 0; c < variables.Count; c++)
                {
                    FilterVariable v  = variables[c];
                    rowData[c + 1] = v.GetConvertedValue(subjectIdRow);
                }
                table.Rows.Add(rowData);
            }
        }

        /// <summary>
        /// The variables only matter on the first call; after that the cached table is returned
        /// unchanged.
        /// </summary>
        private DataTable GetDataTableToFilterAgainst(IEnumerable<FilterVariable> variables)
        {
            if (_dataTableToFilterAgainst == null)
            {
                DataTable table = AddColumnsToFilterTable(variables);
                _dataTableToFilterAgainst = table;
            }
            return _dataTableToFilterAgainst;
        }

        #endregion
    }
}
