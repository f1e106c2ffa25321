using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using CymeVik.Common.Core;

namespace CymeVik.Data.Core
{
    /// <summary>
    /// Data access helpers for the DAOs whose adapter code is not in the first commit. A typed
    /// table is written through dbo.{Table}Insert, dbo.{Table}Update and dbo.{Table}Delete, each
    /// column passed as the parameter of the same name; a reader row is copied onto the settable
    /// properties that share a column's name.
    /// </summary>
    public static class DataTableCommands
    {
        /// <summary>
        /// Runs the procedure and fills the tables in the order of its result sets.
        /// </summary>
        public static void Fill(SqlConnection connection, SqlTransaction transaction, string storedProcedureName, IEnumerable<SqlParameter> parameters, params DataTable[] tables)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand(storedProcedureName, connection, transaction);
            foreach (SqlParameter parameter in parameters)
            {
                command.Parameters.Add(parameter);
            }

            var adapter = new SqlDataAdapter(command);
            for (int i = 0; i < tables.Length; i++)
            {
                adapter.TableMappings.Add(i == 0 ? "Table" : "Table" + i, tables[i].TableName);
            }

            DataSet dataSet = tables[0].DataSet;
            if (dataSet != null)
            {
                adapter.Fill(dataSet);
            }
            else
            {
                adapter.Fill(tables[0]);
            }
        }

        /// <summary>
        /// Writes the added, modified and deleted rows of the table. The primary key columns and
        /// LastUpdateDate come back from the insert, LastUpdateDate from the update.
        /// </summary>
        public static void Update(SqlConnection connection, SqlTransaction transaction, DataTable table)
        {
            if (table.GetChanges() == null)
            {
                return;
            }

            string[] keyColumns = table.PrimaryKey.Select(c => c.ColumnName).ToArray();
            string[] insertOutput = keyColumns.Concat(new[] { "LastUpdateDate" }).ToArray();

            var adapter = new SqlDataAdapter
            {
                InsertCommand = CreateRowCommand("dbo." + table.TableName + "Insert", table, connection, transaction, insertOutput),
                UpdateCommand = CreateRowCommand("dbo." + table.TableName + "Update", table, connection, transaction, "LastUpdateDate"),
                DeleteCommand = CreateKeyCommand("dbo." + table.TableName + "Delete", table, connection, transaction)
            };

            try
            {
                adapter.Update(table);
            }
            catch (SqlException se)
            {
                SqlUtil.HandleSqlException(se);
            }
        }

        public static SqlCommand CreateRowCommand(string storedProcedureName, DataTable table, SqlConnection connection, SqlTransaction transaction, params string[] outputColumns)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand(storedProcedureName, connection, transaction);
            foreach (DataColumn column in table.Columns)
            {
                SqlParameter parameter = CreateColumnParameter(column, DataRowVersion.Current);
                if (outputColumns.Contains(column.ColumnName))
                {
                    parameter.Direction = ParameterDirection.InputOutput;
                }
                command.Parameters.Add(parameter);
            }
            command.UpdatedRowSource = UpdateRowSource.OutputParameters;
            return command;
        }

        public static SqlCommand CreateKeyCommand(string storedProcedureName, DataTable table, SqlConnection connection, SqlTransaction transaction)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand(storedProcedureName, connection, transaction);
            foreach (DataColumn column in table.PrimaryKey)
            {
                command.Parameters.Add(CreateColumnParameter(column, DataRowVersion.Original));
            }
            return command;
        }

        /// <summary>
        /// Copies each column of the current row onto the target's property of the same name.
        /// Columns with no settable property are skipped; DBNull sets null (or the default of a
        /// value type), and ints and strings are converted to the property's type.
        /// </summary>
        public static T SetProperties<T>(SqlDataReader reader, T target)
        {
            Type type = target.GetType();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                PropertyInfo property = type.GetProperty(reader.GetName(i), BindingFlags.Instance | BindingFlags.Public);
                if (property == null || property.GetSetMethod(true) == null)
                {
                    continue;
                }

                object value = reader.IsDBNull(i) ? null : reader.GetValue(i);
                Type propertyType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (value == null)
                {
                    value = property.PropertyType.IsValueType && Nullable.GetUnderlyingType(property.PropertyType) == null ? Activator.CreateInstance(property.PropertyType) : null;
                }
                else if (propertyType.IsEnum)
                {
                    value = Enum.ToObject(propertyType, Convert.ToInt32(value));
                }
                else if (!propertyType.IsInstanceOfType(value))
                {
                    value = TypeConvert.ChangeType(value, property.PropertyType);
                }

                property.SetValue(target, value, null);
            }
            return target;
        }

        /// <summary>
        /// Builds a T through its constructor with the most parameters, each parameter taken from
        /// the column of the same name (or the name with "Id", for enums stored as ids); a
        /// parameter with no column gets its default. parameterColumns names the column of a
        /// parameter whose column has another name.
        /// </summary>
        public static T CreateFromConstructor<T>(SqlDataReader reader, IDictionary<string, string> parameterColumns = null)
        {
            var columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < reader.FieldCount; i++)
            {
                columns[reader.GetName(i)] = i;
            }

            ConstructorInfo constructor = typeof(T).GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .OrderByDescending(c => c.GetParameters().Length).First();
            ParameterInfo[] parameters = constructor.GetParameters();
            var arguments = new object[parameters.Length];
            for (int p = 0; p < parameters.Length; p++)
            {
                Type parameterType = parameters[p].ParameterType;
                int ordinal;
                string columnName;
                if (parameterColumns != null && parameterColumns.TryGetValue(parameters[p].Name, out columnName) && columns.TryGetValue(columnName, out ordinal) && !reader.IsDBNull(ordinal)
                    || (columns.TryGetValue(parameters[p].Name, out ordinal) || columns.TryGetValue(parameters[p].Name + "Id", out ordinal)) && !reader.IsDBNull(ordinal))
                {
                    object value = reader.GetValue(ordinal);
                    Type targetType = Nullable.GetUnderlyingType(parameterType) ?? parameterType;
                    arguments[p] = targetType.IsEnum ? Enum.ToObject(targetType, Convert.ToInt32(value))
                        : targetType.IsInstanceOfType(value) ? value : TypeConvert.ChangeType(value, parameterType);
                }
                else
                {
                    arguments[p] = parameterType.IsValueType && Nullable.GetUnderlyingType(parameterType) == null ? Activator.CreateInstance(parameterType) : null;
                }
            }
            return (T)constructor.Invoke(arguments);
        }

        private static SqlParameter CreateColumnParameter(DataColumn column, DataRowVersion version)
        {
            return new SqlParameter("@" + column.ColumnName, GetDbType(column.DataType))
            {
                SourceColumn = column.ColumnName,
                SourceVersion = version,
                IsNullable = column.AllowDBNull
            };
        }

        private static SqlDbType GetDbType(Type type)
        {
            if (type == typeof(int)) return SqlDbType.Int;
            if (type == typeof(long)) return SqlDbType.BigInt;
            if (type == typeof(short)) return SqlDbType.SmallInt;
            if (type == typeof(byte)) return SqlDbType.TinyInt;
            if (type == typeof(bool)) return SqlDbType.Bit;
            if (type == typeof(DateTime)) return SqlDbType.DateTime;
            if (type == typeof(double) || type == typeof(decimal)) return SqlDbType.Decimal;
            if (type == typeof(Guid)) return SqlDbType.UniqueIdentifier;
            if (type == typeof(byte[])) return SqlDbType.VarBinary;
            return SqlDbType.VarChar;
        }
    }
}
