/*
 * Keeps a DataSet of tables whose schemas come from entity types, and saves and restores it as one
 * XML file named after the DataSet under DATA_DIRECTORY. GetTable creates a table on first request
 * through PersistenceUtils and records its type. Save writes the data and then appends a
 * TableClasses element that lists those types. The constructor's Restore reads that list first to
 * rebuild each schema, and only then loads the rows, so the columns keep the property types
 * instead of ones inferred from the XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq.Mapping;
using System.IO;
using System.Reflection;
using System.Xml;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Data.Dao.DataSetPersist.Core
{
    public class PersisterObjectTableManager
    {
        /// <summary>
        /// Evaluated once, when the type is first used; GetFullFileName appends the file name
        /// directly, so this path must end with a separator.
        /// </summary>
        public static string DATA_DIRECTORY = FileUtils.MapPath("~\\App_Data\\Database\\");
        private readonly DataSet _dataSet;
        /// <summary>
        /// Holds the types in the order their tables were added; Save writes them in that order, so
        /// Restore recreates the tables in the same order.
        /// </summary>
        private readonly IList<Type> _tableClassList=new List<Type>();

        public DataSet DataSet
        {
            get { return _dataSet;  }
        }

        public PersisterObjectTableManager(string dataSetName)
        {
            _dataSet = new DataSet(dataSetName);
            Restore(dataSetName);
        }

        public void DeleteRow(Type tableType, string filter)
        {
            DataRow[] rows = GetTable(tableType).Select(filter);
            if (rows.Length > 0)
            {
                // Only the first matching row is marked Deleted, and it stays in the table until
                // Save calls AcceptChanges; when nothing matches, nothing happens.
                rows[0].Delete();
            }
        }
        public DataTable GetTable(Type type)
        {
            DataTable table = _dataSet.Tables[type.Name];
            if (table == null)
            {
                // Because of this lazy creation, any type passed here becomes a persisted table at
                // the next Save.
                AddTable(type);
                table = _dataSet.Tables[type.Name];
            }
            return table;
        }

        public void Save()
        {
            // Committing first drops Deleted rows and turns Added and Modified rows into plain
            // current rows, so the XML holds only current values.
            _dataSet.AcceptChanges();
            
            string path = GetFullFileName(_dataSet.DataSetName);
            CreateDirectoryAndDeleteFile(path);

            using (FileStream fs = File.Create(path))
            {
                _dataSet.WriteXml(fs);
            }
            // The file is reopened after WriteXml because the type list goes in as an extra
            // element under the DataSet's root element.
            SaveTableClasses(path);
        }
        public DataRow[] SelectByParentPrimaryKey(Type selectType,Type parentType, int parentPrimaryKey)
        {
            // The filter uses the parent type's key name but runs on selectType's table, so that
            // table needs a column with the same name; a parent key ProjectId with value 7 gives
            // "ProjectId=7".
            string filter = GetPrimaryKeyFilter(parentType, parentPrimaryKey);

            return GetTable(selectType).Select(filter);
        }

        public DataRow SelectSingleRowByPrimaryKey(Type selectType, int primaryKey)
        {
            string filter = GetPrimaryKeyFilter(selectType, primaryKey);
            DataRow[] rows = GetTable(selectType).Select(filter);
            if (rows.Length == 0)
            {
                return null;
            }
            // Should definitely have a key error here
            if (rows.Length > 1)
            {
                throw new Exception("More than one row was returned: " + rows.Length);
            }
            return rows[0];
        }

        private static void CreateDirectoryAndDeleteFile(string path)
        {
            if (! Directory.Exists(DATA_DIRECTORY))
            {
                Directory.CreateDirectory(DATA_DIRECTORY);
            }
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        private static string GetFullFileName(string dataSetName)
        {
            return DATA_DIRECTORY + dataSetName + ".xml";
        }
        private static string GetPrimaryKey(Type type)
        {
            // Keys here come from ColumnAttribute.IsPrimaryKey, not from PrimaryKeyAttribute as in
            // PersistenceUtils; zero keys or several keys throw, naming the keys found.
            IList<string> keyList=new List<string>();
            foreach (PropertyInfo property in type.GetProperties())
            {
                Attribute[] attrs = Attribute.GetCustomAttributes(property);
                foreach (Attribute attr in attrs)
                {
                    var columnAttribute = attr as ColumnAttribute;
                    if (columnAttribute != null)
                    {
                        if (columnAttribute.IsPrimaryKey)
                        {
                            keyList.Add(property.Name);
                        }
                    }
                }

            }
            if (keyList.Count != 1)
            {
                throw new Exception("An invalid number of primary keys were found. Keys found: " + string.Join(", ", keyList));
            }
            return keyList[0];
        }
        private static string GetPrimaryKeyFilter(Type type, int value)
        {
            string primaryKeyName = GetPrimaryKey(type);
            return primaryKeyName + "=" + value;
        }

        private void AddTable(Type type)
        {
            DataTable table = PersistenceUtils.CreateDataTableFromObjectProperties(type.Name, type);
            _dataSet.Tables.Add(table);
            _tableClassList.Add(type);
        }
        private void LoadTableClasses(string path)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path);
            
            const string PARENT_NODE="TableClasses";
            const string CHILD_NODE="TableClass";

            XmlNodeList xmlNodeList = xmlDoc.SelectNodes("/" + _dataSet.DataSetName + "/" + PARENT_NODE + "/" + CHILD_NODE);
            foreach (XmlNode node in xmlNodeList)
            {
                string sClassName = node.Attributes["Class"].Value;
                // Each Class attribute holds the assembly-qualified name that SaveTableClasses
                // wrote; a name Type.GetType cannot resolve stops the whole restore.
                Type type=Type.GetType(sClassName);
                if (type == null)
                {
                    throw new Exception("Could not instantiate type: " + sClassName);
                }
                AddTable(type);
            }
        }

        private void Restore(string dataSetName)
        {
            string path = GetFullFileName(dataSetName);
            if (File.Exists(path))
            {
                LoadTableClasses(path);
                using (FileStream fileStream = File.OpenRead(path))
                {
                    _dataSet.Clear();
                    _dataSet.DataSetName = dataSetName;
                    // ReadXml fills the tables that LoadTableClasses just created, and
                    // AcceptChanges then leaves the loaded rows Unchanged.
                    _dataSet.ReadXml(fileStream);
                    _dataSet.AcceptChanges();
                }
            }
        }
        private void SaveTableClasses(string path)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path);

            XmlElement node = xmlDoc.CreateElement("TableClasses");
            // The root element is named after DataSetName, as WriteXml writes it.
            xmlDoc.SelectSingleNode("/" + _dataSet.DataSetName).AppendChild(node);

            foreach (Type type in _tableClassList)
            {
                XmlElement classNode = xmlDoc.CreateElement("TableClass");
                
                XmlAttribute attribute = xmlDoc.CreateAttribute("Class");
                // FullName plus the AssemblyName string forms an assembly-qualified name that
                // Type.GetType can resolve in LoadTableClasses.
                attribute.Value = type.FullName + ", " + type.Assembly.GetName();
                classNode.Attributes.Append(attribute);
                node.AppendChild(classNode);
            }
            xmlDoc.Save(path);
        }

    }
}
