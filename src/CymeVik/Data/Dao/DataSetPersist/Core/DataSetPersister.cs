/*
 * Saves a DataSet to an XML file and loads it back, changing in place the DataSet given to the
 * constructor. Both methods call AcceptChanges, so after either call no row carries pending
 * changes.
 */
namespace CymeVik.Data.Dao.DataSetPersist.Core
{
    using System.Data;
    using System.IO;

    public class DataSetPersister
    {
        private readonly DataSet _dataSet;

        public DataSetPersister(DataSet dataSet)
        {
            _dataSet = dataSet;
        }

        /// <summary>
        /// A missing file is ignored and leaves the DataSet as it was; otherwise the existing rows
        /// are cleared so the file's contents replace them.
        /// </summary>
        public void Load(string fileName)
        {
            if (File.Exists(fileName))
            {
                using (FileStream fs = File.OpenRead(fileName))
                {
                    _dataSet.Clear();
                    _dataSet.ReadXml(fs);
                    _dataSet.AcceptChanges();
                }
            }
        }

        public void Save(string fileName)
        {
            // Accepting changes first drops rows marked Deleted and marks all the others unchanged
            // before writing.
            _dataSet.AcceptChanges();
            FileInfo info = new FileInfo(fileName);
            if (!info.Directory.Exists)
            {
                Directory.CreateDirectory(info.Directory.FullName);
            }
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            using (FileStream fs = File.Create(fileName))
            {
                _dataSet.WriteXml(fs);
            }
        }
    }
}
