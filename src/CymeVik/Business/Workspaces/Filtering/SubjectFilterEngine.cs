/*
 * Evaluates a filter expression against subject data with DataTable.Select. One table is built
 * lazily: a SubjectId column, then one column per filter variable, named by TableColumnName and
 * typed by the variable's Type. Rows are added only once per engine, so an engine belongs to one
 * set of variables and data. Validation runs Select on the same table, empty or not, and turns any
 * exception into a message.
 */
using System.Collections.Generic;
using System.Data;

namespace CymeVik.Business.Workspaces.Filtering
{
    public class SubjectFilterEngine
    {
        /// <summary>
        /// Built by whichever of FilterSubjects or ValidateFilter runs first. Later calls ignore
        /// the variables they are passed.
        /// </summary>
        private DataTable _dataTableToFilterAgainst;
        private const string SubjectIdColumnName = "SubjectId";
        /// <summary>
        /// Guards row loading so that repeated FilterSubjects calls do not add duplicate rows.
        /// </summary>
        private bool _tableHasValues;

        public IList<int> FilterSubjects(string filter,
                                         IList<int> subjectIdList,
                                         IList<FilterVariable> variables)
        {
            AddValuesToFilterAgainst(subjectIdList, variables);

            var dataTable = GetDataTableToFilterAgainst(variables);
            // Select reads filter in DataTable expression syntax. An invalid filter throws here
            // instead of being turned into a message as ValidateFilter does.
            var filteredRows = dataTable.Select(filter);

            IList<int> rows = new List<int>(filteredRows.Length);

            var columnInTable = dataTable.Columns[SubjectIdColumnName];

            foreach (var row in filteredRows)
            {
                // The SubjectId column is typed int, so the unboxing cast matches.
                var id = (int)row[columnInTable];
                rows.Add(id);
            }

            return rows;
        }

        public string ValidateFilter(string filter, IEnumerable<FilterVariable> variables)
        {
            try
            {
                // Syntax errors and unknown column names both surface as exceptions from Select.
                var dataTable = GetDataTableToFilterAgainst(variables);

                // this is very fast way to validate the input.
                dataTable.Select(filter);
                return null;
            }
            catch (System.Exception e)
            {
                return "Invalid Filter: " + e.Message;
            }
        }

        private static DataTable AddColumnsToFilterTable(IEnumerable<FilterVariable> variables)
        {
            var filterTable = new DataTable("FilterTable");

            filterTable.Columns.Add(new DataColumn(SubjectIdColumnName, typeof (int)));

            foreach (var variable in variables)
            {
                if (variable.IntervalId == -1)
                {
                    filterTable.Columns.Add(variable.TableColumnName, variable.Type);
                    continue;
                }

                filterTable.Columns.Add(variable.TableColumnName, variable.Type);
            }

            return filterTable;
        }

        private void AddValuesToFilterAgainst(IList<int> subjectIdList, IList<FilterVariable> variables)
        {
            // only need to do this once for this class.
            if (_tableHasValues)
            {
                return;
            }

            _tableHasValues = true;
            var dataTable = GetDataTableToFilterAgainst(variables);

            for (var i = 0; i < subjectIdList.Count; i++)
            {
                // Slot 0 holds the subject id and slot j+1 holds variable j, following the column
                // order of AddColumnsToFilterTable, e.g. two variables give rows [id, v0, v1].
                var values = new object[variables.Count + 1];
                values[0] = subjectIdList[i];
                for (var j = 0; j < variables.Count; j++)
                {
                    var variable = variables[j];
                    // i is the subject's position, so each variable's Values needs at least as
                    // many entries as subjectIdList.
                    values[j + 1] = variable.GetConvertedValue(i);
                }

                dataTable.Rows.Add(values);
            }
        }

        private DataTable GetDataTableToFilterAgainst(IEnumerable<FilterVariable> variables)
        {
            if (_dataTableToFilterAgainst == null)
            {
                var filterTable = AddColumnsToFilterTable(variables);
                _dataTableToFilterAgainst = filterTable;
            }

            return _dataTableToFilterAgainst;
        }
    }
}
