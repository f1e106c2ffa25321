using System.IO;

namespace CymeVik.Web.UI.FileUpload
{
    /* FileName is record only.
       FileStream is temporary.
       FileId is the key in the FileUploadCollection in session.
     */

    public class FileUploadItem
    {
        private string _fileName;
        private FileStream _fileStream;

        public string FileName
        {
            get { return _fileName; }
        }

        public FileStream FileStream
        {
            get { return _fileStream; }
        }

        /// <summary>
        /// The stream stays open until FileUploadCollection.WriteFileAndRemove reads it and closes
        /// it.
        /// </summary>
        public FileUploadItem(string fileName, FileStream fileStream)
        {
            _fileName = fileName;
            _fileStream = fileStream;
        }
    }
}
