/*
 * Builds DataTable schemas from an object type's public properties, and copies values between
 * objects and DataRows by matching each column name to a property name through reflection.
 * CreateDataTableFromObjectProperties turns each supported property into a column, marking key
 * columns from PrimaryKeyAttribute and auto-increment keys from its AutoAssignKey flag.
 * PopulateDataTableFromObject and PopulateObjectFromDataTableRow then move values in and out
 * through GetPropertyValue and SetPropertyValue. Properties with no matching column, and columns
 * with no matching property, are skipped without any error.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Linq.Mapping;
using System.Reflection;

namespace CymeVik.Data.Dao.DataSetPersist.Core
{
    public static class PersistenceUtils
    {
        public static DataTable CreateDataTableFromObjectProperties(string tableName, Type objectType)
        {
            DataTable table = new DataTable(tableName);
            // Properties whose types fail IsSupportedDataType get no column, so the table can have
            // fewer columns than the type has properties.
            PropertyInfo[] properties = objectType.GetProperties();
            foreach (PropertyInfo property in properties)
            {
                AddOneColumnToTable(table, property);
            }
            return table;
        }

        public static DataColumn GetAutoIncrementPrimaryKeyColumn(DataTable table)
        {
            // Null comes back both when the table has no key and when no key column
            // auto-increments; with several auto-increment keys the first in PrimaryKey order
            // wins, and that order is the reverse of property order (see AddColumnToColumnArray).
            if (table.PrimaryKey.Length == 0)
            {
                return null;
            }

            DataColumn[] primaryKeys = table.PrimaryKey;

            foreach (DataColumn primaryKeyColumn in primaryKeys)
            {
                if (primaryKeyColumn.AutoIncrement)
                {
                    return primaryKeyColumn;
                }
            }

            return null;
        }

        public static object GetPropertyValue(string propertyName, object source)
        {
            // Looks up a public instance property by its exact name; a missing property gives
            // null, the same result as a property whose value is null, so callers cannot tell the
            // two apart.
            PropertyInfo property = source.GetType().GetProperty(propertyName);

            if (property == null)
            {
                return null;
            }

            object value = property.GetValue(source, null);
            return value;
        }

        /// <summary>
        /// Relies on no more than one row being in the Added state; that holds only because
        /// AcceptChanges runs at the end of every call.
        /// </summary>
        [Obsolete("Use PersistenceDataSetManager instead")]
        public static void PopulateDataTableFromObject(DataTable table, object source)
        {
            object[] values = new object[table.Columns.Count];
            for (int i = 0; i < table.Columns.Count; i++)
            {
                DataColumn column = table.Columns[i];
                // Column names were taken from property names in
                // CreateDataTableFromObjectProperties, so each column reads the property of the
                // same name on source.
                object value = GetPropertyValue(column.ColumnName, source);
                // Null entries stay null in the array, and LoadDataRow uses the column's default
                // or generated value for them.
                if (value != null)
                {
                    values[i] = value;
                }
            }
            bool fAcceptChanges = false;
            // A new row is left as Added; the key the table generated is read from the returned
            // row.
            DataRow loadedRow = table.LoadDataRow(values, fAcceptChanges);
            if (table.PrimaryKey.Length > 0)
            {
                // When the table has a key but none of its columns auto-increments, the object's
                // key property is left untouched.
                DataColumn autoIncrementPrimaryKey = GetAutoIncrementPrimaryKeyColumn(table);
                if (autoIncrementPrimaryKey != null)
                {
                    // Retrieve row that was just added to the table
                    DataRow[] dataRows = table.Select(null, null,
                                     DataViewRowState.Added);
                    if (dataRows.Length > 1)
                    {
                        throw new Exception("Found more than 1 added row - could not update primary key value");
                    }

                    // The key is read from loadedRow and not from dataRows, so dataRows serves
                    // only the count check above.
                    object primaryKeyValue =loadedRow[autoIncrementPrimaryKey];

                    // Update the value of the persister.  This only applies to new entities
                    SetPropertyValue(autoIncrementPrimaryKey.ColumnName, source, primaryKeyValue);
                }
            }
            table.AcceptChanges();
        }

        public static void PopulateObjectFromDataTableRow(DataRow row, object destination)
        {
            foreach (DataColumn column in row.Table.Columns)
            {
                object value = null;
                
                // A null value in a nullable column reaches the property as null rather than
                // DBNull.Value; columns with AllowDBNull false are read directly, since they
                // cannot hold DBNull.
                if (!column.AllowDBNull || ! row.IsNull(column))
                {
                  value = row[column];
                }
                // Every column is assigned, so a destination property is overwritten even when the
                // row holds null in that column.
                SetPropertyValue(column.ColumnName, destination, value);
            }
        }

        public static IList PopulateObjectsFromDataTableRows(DataRow[] rows, Type type)
        {
            // An empty rows array gives an empty list, and the objects keep the order of the rows.
            IList list = new ArrayList();
            foreach (DataRow row in rows)
            {
                // The type needs a public parameterless constructor, or Activator.CreateInstance
                // throws.
                object obj = Activator.CreateInstance(type);
                PopulateObjectFromDataTableRow(row, obj);
                list.Add(obj);
            }
            return list;
        }

        public static void SetPropertyValue(string propertyName, object destination, object value)
        {
            PropertyInfo property = destination.GetType().GetProperty(propertyName);
            if (property == null)
            {
                // A column with no matching property is skipped, mirroring GetPropertyValue.
                return;
            }
            try
            {
                property.SetValue(destination, value, null);
            }
            catch (ArgumentException e)
            {
                // An ArgumentException, such as one from a value the property type cannot take, is
                // rethrown with the type and property appended as "message : Type.Property"; the
                // original exception is not attached as the inner exception.
                throw new Exception(e.Message + " : "  + destination.GetType().Name + "." + property.Name);
            }
        }

        private static void AddOneColumnToTable(DataTable table, PropertyInfo property)
        {
            Type type = property.PropertyType;
            if (! IsSupportedDataType(type))
            {
                return;
            }
            string propertyName = property.Name;
            DataColumn column = new DataColumn(propertyName);
            table.Columns.Add(column);
            
            // String, Nullable<T>, Sql-prefixed and byte[] properties allow DBNull; the remaining
            // value types, such as int, bool, DateTime, double and enums, reject it.
            if (type == typeof(string))
            {
                column.AllowDBNull = true;
                column.DataType = type;
            }
            else if (IsNullableBaseType(type))
            {
                column.AllowDBNull = true;
                // DataColumn cannot take Nullable<T> as its DataType, so the underlying type is
                // used instead; for example, int? becomes an Int32 column that allows DBNull.
                column.DataType = ConvertNullableToBaseType(type);
            }
            else if (IsSqlType(type))
            {
                // If we are working with database types, we need to allow DBNull from select queries
                column.AllowDBNull = true;
                column.DataType = type;
            }
            else if (type == typeof(Byte[]))
            {
                column.AllowDBNull = true;
                column.DataType = type;
            }
            else
            {
                column.AllowDBNull = false;
                column.DataType = type;
            }
            if (IsPrimaryKeyProperty(property))
            {
                // Each key property is put in front of the existing keys, so a type with key
                // properties A and then B ends up with PrimaryKey [B, A].
                table.PrimaryKey = AddColumnToColumnArray(table.PrimaryKey,column);
                if (IsAutoIncrementPrimaryKeyProperty(property))
                {
                    column.AutoIncrement = true;
                    // Generated keys start at 100 and rise by the default step of 1, giving 100,
                    // 101, 102 and so on.
                    column.AutoIncrementSeed = 100;
                }
            }
        }
        private static DataColumn[] AddColumnToColumnArray(DataColumn[] currentColumns, DataColumn newColumn)
        {
            // table.PrimaryKey returns an empty array when no key is set, so this branch only
            // covers a null argument.
            if (currentColumns == null)
            {
                currentColumns = new DataColumn[0];
            }
            int newLength = 1 + currentColumns.Length;
            DataColumn[] newColumns = new DataColumn[newLength];
            newColumns[0] = newColumn;
            for (int i = 1; i < newColumns.Length; i++)
            {
                newColumns[i] = currentColumns[i-1];
            }
            return newColumns;
        }
        private static Type ConvertNullableToBaseType(Type type)
        {
            // Only reached after IsNullableBaseType has matched, so the single generic argument is
            // the underlying type.
            return type.GetGenericArguments()[0];
        }

        public static bool IsRelationshipProperty(PropertyInfo property)
        {
            return GetRelationshipAttribute(property) != null;
        }

        
        public static RelationshipAttribute GetRelationshipAttribute(PropertyInfo property)
        {
            // The first RelationshipAttribute found is returned; a property that carries several
            // yields only one of them.
            Attribute[] attrs = Attribute.GetCustomAttributes(property);
            foreach (Attribute attr in attrs)
            {
                var relation = attr as RelationshipAttribute;
                if (relation != null)
                {
                    return relation;
                }
            }
            return null;
        }
        public static bool IsPrimaryKeyProperty(MemberInfo property)
        {
            Attribute[] attrs = Attribute.GetCustomAttributes(property);
            foreach (Attribute attr in attrs)
            {
                var primaryKey = attr as PrimaryKeyAttribute;
                if (primaryKey != null)
                {
                    return true;
                }
            }
            return false;
        }
        private static bool IsAutoIncrementPrimaryKeyProperty(MemberInfo property)
        {
            Attribute[] attrs = Attribute.GetCustomAttributes(property);
            foreach (Attribute attr in attrs)
            {
                var primaryKey = attr as PrimaryKeyAttribute;
                // A PrimaryKeyAttribute whose AutoAssignKey is false marks a key column without
                // auto-increment.
                if (primaryKey != null && primaryKey.AutoAssignKey)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsSupportedDataType(Type type)
        {
            // Any enum counts as supported, whatever its underlying type. Of the Nullable<T>
            // types, only DateTime?, double? and int? pass, so long, decimal, bool? or Guid
            // properties, for example, get no column.
            if (type.IsEnum)
            {
                return true;
            }
            if (type == typeof(bool))
            {
                return true;
            }
            if (type == typeof(DateTime) || type == typeof(DateTime?))
            {
                return true;
            }
            if (type == typeof(double) || type == typeof(double?))
            {
                return true;
            }
            if (type == typeof(int) || type == typeof(int?))
            {
                return true;
            }
            if (type == typeof(string))
            {
                return true;
            }
            if (type == typeof(byte[]))
            {
                return true;
            }

            return false;
        }

        private static bool IsNullableBaseType(Type type)
        {
            // Matches any Nullable<T>, not only the ones IsSupportedDataType accepts.
            if (type.IsGenericType)
            {
                Type genericType = type.GetGenericTypeDefinition();
                return genericType == typeof(Nullable<>);
            }

            return false;
        }
        private static bool IsSqlType(Type type)
        {
            // The check uses the type-name prefix alone, so it matches names such as SqlInt32 or
            // SqlString.
            if (type.Name.StartsWith("Sql"))
            {
                return true;
            }
            return false;
        }
    }
}
