using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

using System.Data.OleDb;
using System.Data.Common;


namespace CymeVik.Common.Core.Web
{
    [Obsolete]
    public class wwDataUtils
    {

        /// <summary>
        /// Copies one data row to another row by matching column
        /// names. The target row gets updated with the values 
        /// that match.
        /// </summary>
        /// <param name="Source">Source DataRow to copy from</param>
        /// <param name="Target">Target DataRow to copy to</param>
        /// <returns>true or false</returns>
        public static bool CopyDataRow(DataRow Source, DataRow Target)
        {
            DataColumnCollection Columns = Target.Table.Columns;
            for (int i = 0; i < Columns.Count; i++)
            {
                string ColName = Columns[i].ColumnName;
                try
                {
                    Target[i] = Source[ColName];
                }
                catch { }
            }

            return true;
        }


        public static SqlCommand GetSqlCommand(string ConnectionString, string Sql)
        {
            SqlCommand Command = new SqlCommand();
            Command.CommandText = Sql;

            Command.Connection = new SqlConnection(ConnectionString);
            // The command is returned with its connection already open; the caller owns it and
            // releases it through CloseConnection.
            Command.Connection.Open();

            return Command;
        }

        public static void CloseConnection(SqlCommand Command)
        {
            // Does nothing for a missing or already closed connection, so repeated calls are
            // harmless.
            if (Command.Connection != null && Command.Connection.State == ConnectionState.Open)
                Command.Connection.Close();
        }
    }
}
