/*
 * Session-bound web methods build an uploaded document in pieces, keyed by a handle in the session
 * data cache. StartUpload creates or reuses the cached BinaryDocumentInfo and opens a temporary
 * file stream. AddBlock appends each buffer in call order, and Complete rewinds the stream to its
 * start so it can be read. CancelUpload and DeleteDocument both delete the document, and
 * DeleteDocument also marks it changed.
 */
using System.Web;
using System.Web.Services;
using System.IO;
using CymeVik.Web.UI.Core;
using CymeVik.Data.Value;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Config;

[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class FileUploadService : System.Web.Services.WebService
{
  [WebMethod(EnableSession = true)]
  public void AddBlock(string handle, byte[] buffer)
  {
    BinaryDocumentInfo documentInfo = ContextManager.Current.SessionManager.DataCache.GetCachedObject<BinaryDocumentInfo>(handle);
    // Blocks are written at the current stream position, so they must arrive in order after
    // StartUpload.
    documentInfo.Stream.Write(buffer, 0, buffer.Length);
  }

  [WebMethod(EnableSession = true)]
  public void CancelUpload(string handle)
  {
    BinaryDocumentInfo documentInfo = ContextManager.Current.SessionManager.DataCache.GetCachedObject<BinaryDocumentInfo>(handle);
    documentInfo.Delete();
  }

  [WebMethod(EnableSession = true)]
  public void Complete(string handle)
  {
    BinaryDocumentInfo documentInfo = ContextManager.Current.SessionManager.DataCache.GetCachedObject<BinaryDocumentInfo>(handle);
    documentInfo.Stream.Seek(0, SeekOrigin.Begin);
  }

  [WebMethod(EnableSession = true)]
  public void DeleteDocument(string handle)
  {
    BinaryDocumentInfo documentInfo = ContextManager.Current.SessionManager.DataCache.GetCachedObject<BinaryDocumentInfo>(handle);
    documentInfo.IsChanged = true;
    documentInfo.Delete();
  }

  [WebMethod(EnableSession = true)]
  public BinaryDocumentInfo GetDocumentInfo(string handle)
  {
    return ContextManager.Current.SessionManager.DataCache.GetCachedObject<BinaryDocumentInfo>(handle);
  }

  [WebMethod(EnableSession = true)]
  public void StartUpload(string handle, string fileName)
  {
    BinaryDocumentInfo documentInfo = ContextManager.Current.SessionManager.DataCache.GetCachedObject<BinaryDocumentInfo>(handle);
    if (documentInfo == null)
    {
      documentInfo = new BinaryDocumentInfo();
      ContextManager.Current.SessionManager.DataCache.AddCachedObject(handle, documentInfo);
    }

    documentInfo.IsChanged = true;
    documentInfo.FileName = fileName;
    // Each start replaces any earlier stream with a new temporary one.
    documentInfo.Stream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
  }
}
