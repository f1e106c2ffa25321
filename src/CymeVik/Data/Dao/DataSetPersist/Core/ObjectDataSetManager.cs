/*
 * Maps plain objects onto rows of an in-memory DataSet, with one DataTable per class built from
 * its properties the first time the class is used. Rows are found with DataTable.Select filter
 * expressions built from the object's primary-key properties. Update writes an object and then
 * recurses into its relationship properties, handing the accumulated key values down so new
 * children get them copied into matching columns. Select rebuilds objects from rows and fills
 * their relationship properties by selecting child rows that match the parent's key values. Delete
 * first removes the children held in collection relationships and then the parent row, calling
 * AcceptChanges after each removal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Reflection;

using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;


namespace CymeVik.Data.Dao.DataSetPersist.Core
{
    public class ObjectDataSetManager
    {
        public ObjectDataSetManager()
        {
        }

        /// <summary>
        /// GetTable finds tables by type.Name, so the name given to the new table here is the
        /// lookup key. The type is also recorded in _tableClassList, which the persistent subclass
        /// writes out.
        /// </summary>
        public void AddTable(Type type)
        {
            DataTable table = PersistenceUtils.CreateDataTableFromObjectProperties(type.Name, type);
            _dataSet.Tables.Add(table);
            _tableClassList.Add(type);
        }

        public void Delete(IEnumerable items)
        {
            foreach (object o in items)
            {
                Delete(o);
            }
        }

        /// <summary>
        /// Virtual so a subclass can add work after each delete, such as saving; DeleteInternal
        /// also routes each child through this method.
        /// </summary>
        public virtual void Delete(object source)
        {
            DeleteInternal(source);
        }

        /// <summary>
        /// A key that matches no row is ignored, with no error. SelectSingle throws unless T has
        /// exactly one primary-key property.
        /// </summary>
        public void DeleteByPrimaryKey<T>(int primaryKey) where T : EntityBase
        {
            object entity = this.SelectSingle<T>(primaryKey);
            if (entity == null) return;
            Delete(entity);
        }

        public void DeleteByPrimaryKey<T>(ICollection<NameValue> primaryKey)
        {
            object entity = this.SelectSingle<T>(primaryKey);
            if (entity == null) return;
            Delete(entity);
        }

        /// <summary>
        /// Creates the table on first use, so reads and writes of an unseen class work without
        /// calling AddTable first.
        /// </summary>
        public DataTable GetTable(Type type)
        {
            //see if the table exists
            DataTable table = _dataSet.Tables[type.Name];

            if (table == null)
            {   //add the table
                AddTable(type);
                table = _dataSet.Tables[type.Name];
            }
            return table;
        }

        /// <summary>
        /// A top-level object starts with an empty inherited key list. AcceptChanges afterwards
        /// commits the row states of the whole DataSet.
        /// </summary>
        public virtual void Update(object source)
        {
            this.Update(new List<NameValue>(), source);
            _dataSet.AcceptChanges();
        }

        /// <summary>
        /// A throwaway instance of T is created only to learn the names of its key properties. For
        /// a class with a single key property Id, the list is [Id=default], the value is replaced
        /// by primaryKey, for example 7, and the filter becomes "Id = 7".
        /// </summary>
        public T SelectSingle<T>(int primaryKey) where T : EntityBase
        {
            ICollection<NameValue> primaryKeyValues = GetPrimaryKeys(ReflectionUtils.CreateObject(typeof(T)));
            if (primaryKeyValues.Count != 1)
                throw new Exception("Object has more than one primary key.");
            NameValue nv = CollectionUtils.GetFirstElement(primaryKeyValues);
            nv.Value = primaryKey;
            T[] result = Select<T>(primaryKeyValues);
            if (result == null || result.Length == 0) return default(T);
            return result[0];
        }

        public T SelectSingle<T>(ICollection<NameValue> filterFields)
        {
            T[] result = Select<T>(filterFields);
            if (result == null || result.Length == 0) return default(T);
            return result[0];
        }

        public T[] Select<T>()
        {
            return Select<T>(new List<NameValue>());
        }

        /// <summary>
        /// Returns null rather than an empty array when no rows match, which is why the
        /// SelectSingle overloads check for both.
        /// </summary>
        public T[] Select<T>(ICollection<NameValue> filterFields)
        {
            object[] a = Select(typeof(T), filterFields);
            if (a == null) return null;
            T[] result = new T[a.Length];
            for (int i = 0; i < a.Length; i++)
            {
                result[i] = (T)a[i];
            }
            return result;
        }

        /// <summary>
        /// Finds a public Add method by reflection, so the relationship property must already hold
        /// a collection instance. Reflection's GetMethod throws AmbiguousMatchException if the type
        /// has several public Add overloads.
        /// </summary>
        private static void AddObjectToGenericCollection(object collection, object newObject)
        {
            Type type = collection.GetType();
            MethodInfo methodInfo = type.GetMethod("Add");
            methodInfo.Invoke(collection, new object[] { newObject });
        }

        /// <summary>
        /// The row is filled before Rows.Add, so column constraints are checked against the
        /// object's values. A NoNullAllowedException is rethrown with the table name added.
        /// </summary>
        private DataRow AddOrUpdateRecord(DataTable table, object source, out bool rowWasAdded)
        {
            rowWasAdded = false;
            DataRow dataRow = FindTableRowByPrimaryKey(table, source);
            if (dataRow == null)
            {
                rowWasAdded = true;
                dataRow = table.NewRow();
            }
            PopulateDataTableRowFromObject(dataRow, source);
            if (rowWasAdded == true)
            {
                try
                {
                    table.Rows.Add(dataRow);
                }
                catch (NoNullAllowedException e)
                {
                    throw new Exception(e.Message + " for table " + table.TableName);
                }
            }
            return dataRow;
        }

        /// <summary>
        /// Joins "Name = Value" pairs with AND and skips names that are not properties of
        /// objectType. That lets a parent's full key list be passed to a child type: for
        /// [ProjectId=3, UserId=5] on a type with only ProjectId, the filter is "ProjectId = 3". No
        /// fields give an empty string, and DataTable.Select treats an empty expression as matching
        /// every row.
        /// </summary>
        private static string CreateFilter(Type objectType, ICollection<NameValue> fields)
        {
            StringBuilder sb = new StringBuilder();
            foreach (NameValue field in fields)
            {
                if (objectType.GetProperty(field.Name) != null)
                {  //only add values if the property exists
                    if (sb.Length > 0)
                    {
                        sb.Append(" AND ");
                    }
                    sb.AppendFormat("{0} = {1}", field.Name, field.Value);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Only collection relationships are cascaded here, each child through the public Delete.
        /// Single-valued relationship objects are left in their tables.
        /// </summary>
        private void DeleteInternal(object source)
        {
            DataTable table = GetTable(source.GetType());
            //Delete Relationship children first
            IList<PropertyValue> relationshipPropertyValues = GetRelationshipPropertyValues(source);
            foreach (PropertyValue propertyValue in relationshipPropertyValues)
            {
                if (CollectionUtils.IsEnumerable(propertyValue.Property.PropertyType))
                {
                    foreach (object o in (IEnumerable)propertyValue.Value)
                    {
                        Delete(o);
                    }
                }
            }
            DeleteRecord(table, source);
            // AcceptChanges turns the Deleted row state into an actual removal from the table.
            _dataSet.AcceptChanges();
        }

        private void DeleteRecord(DataTable table, object source)
        {
            DataRow dataRow = FindTableRowByPrimaryKey(table, source);
            if (dataRow == null) return;
            dataRow.Delete();
        }

        /// <summary>
        /// Returns null when nothing matches. An EvaluateException from a bad expression, such as a
        /// column the table lacks, is rethrown with the table name.
        /// </summary>
        private static DataRow[] FindRows(Type objectType, DataTable table, ICollection<NameValue> filterFields)
        {
            string expression = CreateFilter(objectType, filterFields);
            try
            {
                DataRow[] rows = table.Select(expression);
                if (rows.Length == 0) return null;
                return rows;
            }
            catch (EvaluateException e)
            {
                throw new Exception(e.Message + " for table " + table.TableName);
            }
        }

        /// <summary>
        /// Returns only the first matching row.
        /// </summary>
        private DataRow FindTableRowByPrimaryKey(DataTable table, object source)
        {
            string expression = CreateFilter(source.GetType(), GetPrimaryKeys(source));
            DataRow[] rows = table.Select(expression);
            if (rows.Length == 0) return null;
            return rows[0];
        }

        /// <summary>
        /// An explicit ClassType on the relationship attribute takes priority. Otherwise a
        /// collection property uses the first generic argument of its current value, which must
        /// therefore be a non-null generic collection, and a single-valued property uses its
        /// declared type.
        /// </summary>
        private static Type GetChildType(PropertyValue propertyValue)
        {
            RelationshipAttribute r = PersistenceUtils.GetRelationshipAttribute(propertyValue.Property);
            if (r != null && r.ClassType != null) 
                return r.ClassType;

            if (CollectionUtils.IsEnumerable(propertyValue.Property.PropertyType))
            {
                Type collectionType = propertyValue.Value.GetType();
                return collectionType.GetGenericArguments()[0];
            }
            return propertyValue.Property.PropertyType;
        }

        /// <summary>
        /// Returns null, not a partial list, as soon as any key property holds null.
        /// </summary>
        private static List<NameValue> GetPrimaryKeys(object source)
        {
            List<NameValue> result = new List<NameValue>();
            PropertyInfo[] propertyInfos = source.GetType().GetProperties();
            foreach (PropertyInfo propertyInfo in propertyInfos)
            {
                if (PersistenceUtils.IsPrimaryKeyProperty(propertyInfo))
                {
                    object keyValue = propertyInfo.GetValue(source, null);
                    if (keyValue == null) return null;
                    result.Add(new NameValue(propertyInfo.Name, keyValue));
                }
            }
            return result;
        }

        /// <summary>
        /// Each column is filled from the property with the same name, and null becomes DBNull. An
        /// auto-increment column is only written when the value, cast to int, is above zero. A new
        /// object with key 0 therefore leaves the DataTable to generate the key.
        /// </summary>
        protected void PopulateDataTableRowFromObject(DataRow row, object source)
        {
            foreach (DataColumn dataColumn in row.Table.Columns)
            {
                object value = PersistenceUtils.GetPropertyValue(dataColumn.ColumnName, source);
                if (!dataColumn.AutoIncrement || ((int)value) > 0)
                {
                    row[dataColumn] = value ?? DBNull.Value;
                }
            }
        }

        /// <summary>
        /// Reads back the key the DataTable generated for a newly added row; it returns null when
        /// the table has no auto-increment key column.
        /// </summary>
        private static NameValue GetAutoIncrementedKeyAndValue(DataRow addedRow)
        {
            DataTable table = addedRow.Table;
            DataColumn dataColumn = PersistenceUtils.GetAutoIncrementPrimaryKeyColumn(table);
            if (dataColumn == null)
                return null;
            object v = addedRow[dataColumn];
            return new NameValue(dataColumn.ColumnName, v);
        }

        /// <summary>
        /// Pairs each relationship property with its current value, including null values.
        /// </summary>
        private static IList<PropertyValue> GetRelationshipPropertyValues(object source)
        {
            IList<PropertyValue> result = new List<PropertyValue>();
            PropertyInfo[] propertyInfos = source.GetType().GetProperties();
            foreach (PropertyInfo propertyInfo in propertyInfos)
            {
                if (PersistenceUtils.IsRelationshipProperty(propertyInfo))
                {
                    object v = propertyInfo.GetValue(source, null);
                    result.Add(new PropertyValue(propertyInfo, v));
                }
            }
            return result;
        }

        /// <summary>
        /// For each matching row, an instance is created, which needs a parameterless constructor,
        /// and filled from the row. Each relationship is then filled by recursively selecting child
        /// rows that match this object's key values. For a Project with ProjectId=3, a list of
        /// child objects is filled from the rows whose ProjectId equals 3. Collection children are
        /// added to the existing collection, and a single-valued property takes the first child
        /// found.
        /// </summary>
        private object[] Select(Type objectType, ICollection<NameValue> filterFields)
        {
            DataTable table = GetTable(objectType);
            DataRow[] dataRows = FindRows(objectType, table, filterFields);
            if (dataRows == null || dataRows.Length == 0) return null;

            object[] resultRows = new object[dataRows.Length];

            int counter = 0;
            foreach (DataRow dataRow in dataRows)
            {
                try
                {
                    resultRows[counter] = ReflectionUtils.CreateObject(objectType);
                }
                catch (MissingMethodException e)
                {
                    throw new Exception(e.Message + " : " + objectType.Name);
                }
                object objectToPopulate = resultRows[counter];
                PersistenceUtils.PopulateObjectFromDataTableRow(dataRow, objectToPopulate);

                //populate the child relationship properties
                ICollection<NameValue> primaryKeyValues = GetPrimaryKeys(objectToPopulate);
                IList<PropertyValue> relationshipPropertyValues = GetRelationshipPropertyValues(objectToPopulate);
                foreach (PropertyValue propertyValue in relationshipPropertyValues)
                {
                    Type childType = GetChildType(propertyValue);
                    object[] children = Select(childType, primaryKeyValues);
                    if (children != null)
                    {
                        if (CollectionUtils.IsEnumerable(propertyValue.Property.PropertyType))
                        {
                            foreach (object child in children)
                            {
                                AddObjectToGenericCollection(propertyValue.Value, child);
                            }
                        }
                        else
                        {
                            propertyValue.Property.SetValue(objectToPopulate, children[0], null);
                        }

                    }
                }
                counter++;
            }
            return resultRows;
        }

        /// <summary>
        /// primaryKeyValues carries the keys inherited from ancestors. For a new row the generated
        /// key is appended, and every name in the list that is also a column of this table is
        /// written into both the row and the object. For example, a new child under a parent with
        /// generated ProjectId=4 that itself gets IntervalId=9 ends with both values set. Existing
        /// rows do not get inherited keys copied.
        /// </summary>
        private void Update(ICollection<NameValue> primaryKeyValues, object source)
        {
            bool rowWasAdded;
            DataTable table = GetTable(source.GetType());
            DataRow row = AddOrUpdateRecord(table, source, out rowWasAdded);

            if (rowWasAdded)
            {
                NameValue autoIncrementedValue = GetAutoIncrementedKeyAndValue(row);
                if (autoIncrementedValue != null)
                {
                    primaryKeyValues.Add(autoIncrementedValue);
                }
                SetAutoIncrementedValues(primaryKeyValues, source, row);
            }

            //Delete children that were flagged for deletion
            if (source is EntityBase)
            {
                EntityBase entity = (EntityBase)source;
                foreach (object o in entity.DeletedObjects)
                {
                    DeleteInternal(o);
                }
                // Cleared so the same removals are not repeated on the next Update.
                entity.DeletedObjects.Clear();
            }

            IList<PropertyValue> relationshipPropertyValues = GetRelationshipPropertyValues(source);

            List<NameValue> parentPrimaryKey = GetPrimaryKeys(source);
            parentPrimaryKey.AddRange(primaryKeyValues);

            foreach (PropertyValue propertyValue in relationshipPropertyValues)
            {
                if (CollectionUtils.IsEnumerable(propertyValue.Property.PropertyType))
                {
                    foreach (object o in (IEnumerable)propertyValue.Value)
                    {
                        // Each child gets its own copy of the key list, so a generated key added
                        // while saving one child is not passed to its siblings.
                        Update(new List<NameValue>(parentPrimaryKey), o);
                    }
                }
                else
                {
                    if (propertyValue.Value != null)
                        Update(new List<NameValue>(parentPrimaryKey), propertyValue.Value);
                }
            }
        }

        private static void SetAutoIncrementedValues(IEnumerable<NameValue> primaryKeyValues, object addedObject,
                                    DataRow addedRow)
        {
            foreach (NameValue nameValue in primaryKeyValues)
            {
                if (addedRow.Table.Columns.Contains(nameValue.Name))
                {
                    addedRow[nameValue.Name] = nameValue.Value;
                    PersistenceUtils.SetPropertyValue(nameValue.Name, addedObject, nameValue.Value);
                }
            }
        }

        #region Member Variables
        /// <summary>
        /// Types in the order they got tables; only AddTable appends to it.
        /// </summary>
        protected readonly IList<Type> _tableClassList = new List<Type>();
        /// <summary>
        /// The persistent subclass uses this DataSetName as the root element in its XPath queries
        /// against the saved file.
        /// </summary>
        protected DataSet _dataSet = new DataSet("ChartingDataSet");
        #endregion
    }
}
