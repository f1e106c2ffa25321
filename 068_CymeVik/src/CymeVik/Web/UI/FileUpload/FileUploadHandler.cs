/*
 * HTTP handler that takes posted files and keeps them in the session's FileUploadCollection under
 * the request's FileId value. Each non-empty file is saved to a temporary path, reopened as a
 * stream through FileUtils.MakeTemporary, and added with its client-side file name. All files in
 * one request share the same id.
 */
using System.Web;
using System.Web.SessionState;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;
using System.IO;

namespace CymeVik.Web.UI.FileUpload
{
    /// <summary>
    /// IRequiresSessionState gives the handler read-write session access, which SessionManager
    /// needs.
    /// </summary>
    public class FileUploadHandler : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            SessionManager session = new SessionManager();
            FileUploadCollection uploadCollection = session.FileUploadCollection;

            HttpRequest request = HttpContext.Current.Request;
            string id = request["FileId"];

            if (context.Request.Files.Count > 0)
            {
                for (int i = 0; i < context.Request.Files.Count; i++)
                {
                    HttpPostedFile uploadFile = context.Request.Files[i];
                    // Zero-length parts, such as an empty file input, are skipped.
                    if (uploadFile.ContentLength > 0)
                    {
                        string tempFileName = FileUtils.GetTemporaryFileName();
                        uploadFile.SaveAs(tempFileName);
                        FileStream fileStream = FileUtils.MakeTemporary(tempFileName, FileMode.Open);
                        
                        uploadCollection.Add(id, new FileUploadItem(uploadFile.FileName, fileStream));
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
