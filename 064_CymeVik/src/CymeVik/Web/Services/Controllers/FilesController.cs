/*
 * Accepts a multipart form-data upload and stores each file part in the configured temp directory,
 * named with its generated identifier joined to the client's file name. It then records each
 * upload in the database. Every file is renamed before any record is written, and all the records
 * share one SqlContext. The response lists, for each file, the identifier as the attachment name
 * and the client's bare file name.
 */
using CymeVik.Business.Config;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using CymeVik.Business.Services;

namespace CymeVik.Web.Services.Controllers
{
    public class FilesController : ApiController
    {
        [CymeVikAuthorize(UserPermission.PersonStudyDocumentsEdit)]
        public async Task<IEnumerable<object>> Post()
        {
            // Any other content type is rejected before anything is written to disk.
            if (Request.Content.IsMimeMultipartContent("form-data") == false)
            {
                throw new WebApiException(ErrorDefinition.Legacy.UnsupportedMediaType.ToError());
            }

            var userId = CymeVikPrincipal.Current.UserId;
            var root = ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory;
            var provider = new MultipartFormDataStreamProvider(root);
            await Request.Content.ReadAsMultipartAsync(provider);
            var documentServices = ServiceLocator<IDocumentServices>.Instance;
                
            var fileNames = new List<object>();
            var documentIds = new List<Guid>();

            string fileName, tempName;
            int start;
            string tempFileName;
            foreach (MultipartFileData file in provider.FileData)
            {
                // The provider names each saved part "BodyPart_" plus a GUID, so stripping the
                // prefix leaves the GUID that Guid.Parse needs later; any other naming would make
                // that parse throw.
                fileName = new FileInfo(file.LocalFileName).Name;
                fileName = fileName.Replace("BodyPart_", "");
                tempName = file.Headers.ContentDisposition.FileName.Replace("\"", "");

                //Trim off any directory information. Source: http://stackoverflow.com/questions/1429317/how-to-extract-extended-windows-file-name-from-c-sharp-stream
                start = tempName.LastIndexOfAny(new[] { '/', '\\' });
                tempName = (start == -1) ? tempName : tempName.Substring(start + 1);

                // For example, a part saved as BodyPart_<guid> whose client name was C:\docs\a.pdf
                // ends up as <guid>.a.pdf in the same directory.
                tempFileName = fileName + "." + tempName;
                File.Move(Path.Combine(root, file.LocalFileName), Path.Combine(root, tempFileName));
                fileNames.Add(new { attachmentName = fileName, name = tempName });
                documentIds.Add(Guid.Parse(fileName));
            }

            using (var context = new SqlContext(false))
            {
                foreach (var docId in documentIds)
                {
                    documentServices.RecordDocumentUpload(docId, userId, context);
                }
            }

            return fileNames;
        }
    }
}
