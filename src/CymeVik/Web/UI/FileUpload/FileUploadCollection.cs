/*
 * Keeps upload items keyed by file id in a dictionary guarded by a lock. It can also copy one
 * item's file stream into a new temporary file, drop that entry and close the stream.
 */
using System.Collections.Generic;
using System.IO;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.FileUpload
{
    public class FileUploadCollection
    {
        private IDictionary<string, FileUploadItem> _files = new Dictionary<string, FileUploadItem>();

        public FileUploadItem Get(string fileId)
        {
            lock (_files)
            {
                // An unknown id returns null instead of throwing.
                if (!_files.ContainsKey(fileId))
                    return null;

                return _files[fileId];
            }
        }

        public void Add(string fileId, FileUploadItem stream)
        {
            lock (_files)
            {
                // Indexer assignment replaces any item already stored under the same id.
                _files[fileId] = stream;
            }
        }

        public string WriteFileAndRemove(string fileId)
        {
            FileStream stream = Get(fileId).FileStream;

            // The temporary file is created in the configured physical temp directory.
            string serverFileName = FileUtils.GetTemporaryFileName(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory); 
            FileUtils.WriteStreamToFile(serverFileName, stream);

            Remove(fileId);
            stream.Close();
            
            return serverFileName;
        }

        public void Remove(string fileId)
        {
            lock (_files)
            {
                // Removing an id that is absent does nothing.
                if (_files.ContainsKey(fileId))
                    _files.Remove(fileId);
            }
        }
    }
}
