/*
 * Reads a multipart form-data upload into the configured temp directory and exposes each uploaded
 * file as an UploadedDocument. CreateInstance is the entry point because reading the body is
 * asynchronous. It checks the content type, lets MultipartFormDataStreamProvider write each file
 * part to disk and validates the counts, then renames each file to a GUID-based name and records
 * its metadata. A single form field becomes ModelJson on the first document, and disposing the
 * handler closes any file streams the documents opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Web.Services.Core
{
    public class RequestDocumentHandler : IDisposable
    {
        public IList<UploadedDocument> UploadedDocuments { get; } = new List<UploadedDocument>();

        public static async Task<RequestDocumentHandler> CreateInstance(HttpRequestMessage request)
        {
            var instance = new RequestDocumentHandler();
            await instance.Initialize(request);
            return instance;
        }

        private async Task Initialize(HttpRequestMessage request)
        {
            VerifyRequestIsMultipartContent(request);
            string tempDirectory = ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory;
            MultipartFormDataStreamProvider provider = new MultipartFormDataStreamProvider(tempDirectory);
            await request.Content.ReadAsMultipartAsync(provider);
            // Requires at least one file, and allows form fields only when exactly one file was
            // sent.
            ValidateUploadedData(provider);

            // Testing seems to show that form data is always part of file data when using form posts...
            UploadedDocument currentDocument = new UploadedDocument()
                                                {
                                                    ModelJson = provider.FormData.Count == 1
                                                                    ? provider.FormData[0]
                                                                    : null
                                                };

            // The prebuilt document holding ModelJson is taken by the first file only;
            // currentDocument is then nulled so each later file gets a fresh document. ModelJson
            // is set only for exactly one form field, so two fields with one file give null.
            foreach (var fileData in provider.FileData)
            {
                UploadedDocument document = currentDocument ?? new UploadedDocument();
                currentDocument = null;
                UploadedDocuments.Add(document);

                var fileName = new FileInfo(fileData.LocalFileName).Name;
                // The provider names each part file BodyPart_ followed by a GUID; stripping the
                // prefix leaves the GUID text that becomes GlobalDocumentId.
                var guidString = fileName.Replace("BodyPart_", "");

                document.ContentType = fileData.Headers?.ContentType?.MediaType;
                document.GlobalDocumentId = GetGlobalDocumentId(guidString);
                // The client file name arrives quoted in Content-Disposition, so the quotes are
                // removed and "report.pdf" with quotes becomes report.pdf.
                document.FileName = fileData.Headers?.ContentDisposition.FileName.Replace("\"", "");

                // Path.GetFileName drops any directory part of the client name, so the new name is
                // the GUID, a dot, then report.pdf, inside the temp directory.
                var tempFileName = guidString + "." + Path.GetFileName(document.FileName);

                document.PathOfUploadedFile = Path.Combine(tempDirectory, tempFileName);
                // After the move, PathOfUploadedFile points at the renamed file and the BodyPart
                // file name no longer exists.
                File.Move(fileData.LocalFileName, document.PathOfUploadedFile);
            }
        }

        private static Guid GetGlobalDocumentId(string guidString)
        {
            if (Guid.TryParse(guidString, out var guid)) return guid;
            // A part file name that is not the prefix plus a GUID stops the whole upload with an
            // exception.
            throw new Exception("Uploaded file did not have expected GUID in name: " + guidString);
        }

        private static void VerifyRequestIsMultipartContent(HttpRequestMessage request)
        {
            if (!request.Content.IsMimeMultipartContent("form-data"))
            {
                throw new WebApiException(ErrorDefinition.Legacy.UnsupportedMediaType.ToError());
            }
        }

        private static void ValidateUploadedData(MultipartFormDataStreamProvider provider)
        {
            if (provider.FileData.Count == 0)
            {
                throw new WebApiException(
                    ErrorDefinition.General.FileNotFound.ToError("No files where uploaded"));
            }

            // Form data can be tied to a file only when there is one file, so several files with
            // any form field are refused.
            if (provider.FileData.Count > 1 && provider.FormData.Count > 0)
            {
                throw new WebApiException(
                    ErrorDefinition.General.FileNotFound.ToError("Cannot send form data if more than 1 files was uploaded"));
            }
        }

        public void Dispose()
        {
            // Only closes streams opened through FileStream; the files in the temp directory are
            // left in place.
            foreach (var document in UploadedDocuments)
            {
                document.Dispose();
            }
        }

        public class UploadedDocument : IDisposable
        {
            public string ContentType { get; internal set; }
            public string FileName { get; internal set; }

            public string FileExtension
            {
                get
                {
                    // A null or empty name gives null; otherwise the extension includes the dot,
                    // so report.pdf gives .pdf.
                    if (string.IsNullOrEmpty(FileName)) return null;
                    return Path.GetExtension(FileName);
                }
            }

            public Guid GlobalDocumentId { get; internal set; }

            private Stream _stream;

            public Stream FileStream
            {
                // Opened read-only on first access and cached; after Dispose the next access opens
                // the file again.
                get { return _stream ?? (_stream = File.OpenRead(PathOfUploadedFile)); }
            }

            public string ModelJson { get; internal set; }

            /// <summary>
            /// Set during Initialize to the renamed file in the temp directory; FileStream reads
            /// from this path.
            /// </summary>
            internal string PathOfUploadedFile;

            public void Dispose()
            {
                _stream?.Dispose();
                _stream = null;
            }
        }
    }
}
