/*
 * Loads and saves a filter and its filter-variable rows through a FilterDataSet. Both public
 * methods use the shared connection from SqlConnectionFactory, opening it and closing it in a
 * finally block. SelectData wraps the loaded set in a Filter. UpdateData saves the filter row
 * before its variables so that new variable rows can take the filter's id.
 */
using System.Data;
using System.Data.SqlClient;
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Facade
{
    public static class FilterFacade
    {
        public static Filter SelectData(int userId, int filterId, bool isReferenceIdExportable, bool isNameExportable)
        {
            FilterDataSet dataSet;

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;

            connection.Open();
            try
            {
                /* Retrieve the filter data */
                dataSet = FilterDAO.SelectData(connection, filterId);
                // No filter row means the id was not found. Null is returned and the variable
                // query is skipped, while the finally block still closes the connection.
                if (dataSet.Filter.Count == 0)
                {
                    return null;
                }

                /* Retrieve the filter variable definitions */
                FilterVariableDAO.SelectData(connection, filterId, dataSet);
            }
            finally
            {
                connection.Close();
            }

            return new Filter(userId, dataSet, isReferenceIdExportable, isNameExportable);
        }

        public static void UpdateData(Filter filter)
        {
            FilterDataSet dataSet = filter.FilterDataSet;

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;

            connection.Open();
            try
            {
                FilterDAO.UpdateData(connection, dataSet);
                // Must run between the two saves. The filter id is read from the filter row after
                // that row is saved, then copied onto added variable rows before they are written.
                SetFilterIdOnChildRows(dataSet);
                FilterVariableDAO.UpdateData(connection, dataSet);
            }
            finally
            {
                connection.Close();
            }
        }

        private static void SetFilterIdOnChildRows(FilterDataSet dataSet)
        {
            // Takes the id from the first filter row. Variable rows that are Unchanged or Modified
            // keep their own FilterId.
            int filterId = dataSet.Filter[0].FilterId;

            for (int i = 0; i < dataSet.FilterVariable.Count; i++)
            {
                FilterDataSet.FilterVariableRow variableRow = dataSet.FilterVariable[i];
                if (variableRow.RowState == DataRowState.Added)
                {
                    variableRow.FilterId = filterId;
                }
            }
        }
    }
}
