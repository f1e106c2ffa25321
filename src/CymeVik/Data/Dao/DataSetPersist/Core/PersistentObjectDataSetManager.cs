/*
 * Mirrors the in-memory DataSet in an XML file in the data directory. Construction first recreates
 * tables from the class list stored in the file and then has the persister load the data. Each
 * Update or Delete saves the whole DataSet and then appends the class list to that same file. A
 * missing file skips the class list and leaves it to the persister.
 */
using System;
using System.Xml;
using System.IO;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Data.Dao.DataSetPersist.Core
{
    public class PersistentObjectDataSetManager : ObjectDataSetManager
    {
        /// <summary>
        /// Ends with a separator, so DataSetFileName is a plain concatenation with the file name.
        /// </summary>
        public static string DATA_DIRECTORY = FileUtils.MapPath("~\\App_Data\\Database\\");
        private readonly string _xmlFileName = "ChartingDataSet.xml";

        public PersistentObjectDataSetManager()
        {
            Load();
        }

        public PersistentObjectDataSetManager(string xmlFileName)
        {
            _xmlFileName = xmlFileName;
            Load();
        }

        public string DataSetFileName
        {
            get { return DATA_DIRECTORY + _xmlFileName; }
        }

        public override void Delete(object source)
        {
            base.Delete(source);
            Save();
        }

        public override void Update(object source)
        {
            base.Update(source);
            Save();
        }

        /// <summary>
        /// The tables are created from the stored classes before the persister reads the file.
        /// </summary>
        private void Load()
        {
            DataSetPersister persister = new DataSetPersister(_dataSet);
            LoadTableClasses(DataSetFileName);
            persister.Load(DataSetFileName);
        }

        private void LoadTableClasses(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // With XmlResolver null, no external resources referenced by the document are fetched
            // while loading it.
            if (File.Exists(path) == false) return;
            doc.Load(path);
            //get all the nodes
            XmlNodeList nodeList = doc.SelectNodes("/" + _dataSet.DataSetName + "/TableClasses/TableClass");
            foreach (XmlNode xmlNode in nodeList)
            {
                string className = xmlNode.Attributes["Class"].Value;
                // Type.GetType reads the "Namespace.Class, AssemblyName" text written by
                // SaveTableClasses; a type that cannot be found stops construction with an
                // exception.
                Type type = Type.GetType(className);
                if (type == null) throw new Exception("Could not instantiate type: "+className);
                AddTable(type);
            }
        }

        /// <summary>
        /// The order matters: SaveTableClasses reopens the file the persister just wrote and adds
        /// its element under the root.
        /// </summary>
        private void Save()
        {
            DataSetPersister persister = new DataSetPersister(_dataSet);
            persister.Save(DataSetFileName);
            SaveTableClasses(DataSetFileName);
        }

        private void SaveTableClasses(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(path);
            XmlElement tableClassesElement = doc.CreateElement("TableClasses");
            // The root element must carry the DataSet's name; otherwise SelectSingleNode returns
            // null here.
            doc.SelectSingleNode("/" + _dataSet.DataSetName).AppendChild(tableClassesElement);
            foreach (Type type in _tableClassList)
            {
                XmlElement tableClassElement = doc.CreateElement("TableClass");
                XmlAttribute classAttr = doc.CreateAttribute("Class");
                classAttr.Value = type.FullName + ", " + type.Assembly.GetName().Name;
                tableClassElement.Attributes.Append(classAttr);
                tableClassesElement.AppendChild(tableClassElement);
            }
            doc.Save(path);
        }
    }
}
