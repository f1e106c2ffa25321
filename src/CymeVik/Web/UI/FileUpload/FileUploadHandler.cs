/*
 * Receives posted files, saves each non-empty one to a temporary file on the server, reopens it as
 * a temporary stream and stores it in the session's upload collection under the request's FileId.
 */
using System.IO;
using System.Web;
using System.Web.SessionState;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.FileUpload
{
    public class FileUploadHandler : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            var sessionManager = new SessionManager();
            FileUploadCollection fileUploadCollection = sessionManager.FileUploadCollection;
            // One FileId is read per request, so every file in the request is added under that
            // same key.
            var fileId = HttpContext.Current.Request["FileId"];

            if (context.Request.Files.Count > 0)
            {
                for (int fileIndex = 0; fileIndex < context.Request.Files.Count; fileIndex++)
                {
                    HttpPostedFile file = context.Request.Files[fileIndex];

                    // Zero-length files are skipped and never reach the collection.
                    if (file.ContentLength > 0)
                    {
                        var serverFileName = FileUtils.GetTemporaryFileName(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
                        
                        file.SaveAs(serverFileName);
                        FileStream stream = FileUtils.MakeTemporary(serverFileName, FileMode.Open);

                        fileUploadCollection.Add(fileId, new FileUploadItem(file.FileName, stream));
                    }
                }
            }
        }

        public bool IsReusable
        {
            get { return true; }
        }
    }
}
