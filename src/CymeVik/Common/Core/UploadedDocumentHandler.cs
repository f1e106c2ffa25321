using System;
using System.IO;
using CymeVik.Business.Config;

namespace CymeVik.Common.Core
{
    /// <summary>
    /// A document uploaded to the temp directory but not saved yet (written from its callers, DocumentServices.Save and
    /// the web API document controllers). The upload handler stores the file there as "{global id}.{file name}".
    /// The file is looked up on first use, so a handler can be made for any id; Dispose closes the stream.
    /// </summary>
    public class UploadedDocumentHandler : IDisposable
    {
        private string _pathOfUploadedFile;
        private Stream _stream;

        public UploadedDocumentHandler(Guid documentGlobalId)
        {
            DocumentGlobalId = documentGlobalId;
        }

        /// <summary>
        /// The web API routes carry the id as text.
        /// </summary>
        public UploadedDocumentHandler(string documentGlobalId)
            : this(Guid.Parse(documentGlobalId))
        {
        }

        public Guid DocumentGlobalId { get; }

        public string FileName
        {
            get { return Path.GetFileName(PathOfUploadedFile).Substring(DocumentGlobalId.ToString().Length + 1); }
        }

        public string FileExtension
        {
            get
            {
                string fileName = FileName;
                if (string.IsNullOrEmpty(fileName)) return null;
                return Path.GetExtension(fileName);
            }
        }

        /// <summary>
        /// The full path of the uploaded file in the temp directory.
        /// </summary>
        public string FilePath
        {
            get { return PathOfUploadedFile; }
        }

        public Stream FileStream
        {
            get { return _stream ?? (_stream = File.OpenRead(PathOfUploadedFile)); }
        }

        private string PathOfUploadedFile
        {
            get
            {
                if (_pathOfUploadedFile == null)
                {
                    string tempDirectory = ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory;
                    string[] files = Directory.GetFiles(tempDirectory, DocumentGlobalId + ".*");
                    if (files.Length == 0)
                    {
                        throw new FileNotFoundException("No uploaded file for document " + DocumentGlobalId);
                    }
                    _pathOfUploadedFile = files[0];
                }
                return _pathOfUploadedFile;
            }
        }

        public void Dispose()
        {
            _stream?.Dispose();
            _stream = null;
        }
    }
}
