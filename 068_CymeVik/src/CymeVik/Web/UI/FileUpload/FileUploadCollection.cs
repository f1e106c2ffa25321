using System.Collections.Generic;
using CymeVik.Common.Core.Utils;
using System.IO;

namespace CymeVik.Web.UI.FileUpload
{
    /// <summary>
    /// Holds uploads in progress by id. Every access to the dictionary takes a lock on it, because
    /// requests can add and read from different threads.
    /// </summary>
    public class FileUploadCollection
    {
        private IDictionary<string, FileUploadItem> _files = new Dictionary<string, FileUploadItem>();

        public FileUploadItem Get(string fileId)
        {
            lock (_files)
            {
                if (_files.ContainsKey(fileId))
                {
                    return _files[fileId];
                }
                return null;
            }
        }

        public void Add(string fileId, FileUploadItem stream)
        {
            lock (_files)
            {
                _files[fileId] = stream;
            }
        }

        /// <summary>
        /// Get returns null for an unknown id, so this throws on a missing file. The content is
        /// copied byte for byte to a new temporary file before the entry is removed.
        /// </summary>
        public string WriteFileAndRemove(string fileId)
        {
            var stream = Get(fileId).FileStream;
            var fileName = FileUtils.GetTemporaryFileName();

            FileUtils.WriteStreamToFile(fileName, stream);
            Remove(fileId);
            stream.Close();

            return fileName;
        }

        public void Remove(string fileId)
        {
            lock (_files)
            {
                if (_files.ContainsKey(fileId))
                {
                    _files.Remove(fileId);
                }
            }
        }
    }
}
