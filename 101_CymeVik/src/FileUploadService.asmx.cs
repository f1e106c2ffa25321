/*
 * Session-scoped web service for uploading a binary document in blocks, keyed by a caller-supplied
 * handle. StartUpload creates or reuses a BinaryDocumentInfo in the session cache and opens a
 * temporary stream for it. AddBlock appends buffers to that stream, and Complete rewinds it for
 * reading. CancelUpload and DeleteDocument call Delete, and DeleteDocument also flags the document
 * as changed. Every method except StartUpload expects StartUpload to have run for the same handle
 * in the same session.
 */
using System.IO;
using System.Web;
using System.Web.Services;

using CymeVik.Common.Core.Utils;
using CymeVik.Data.Value;
using CymeVik.Web.UI.Core;

[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class FileUploadService : WebService
{
	[WebMethod(EnableSession = true)]
	public void AddBlock(string handle, byte[] buffer)
	{
		SessionDataCache sessionDataCache = CymeVik.Web.UI.Core.ContextManager.Current.SessionManager.DataCache;
		BinaryDocumentInfo binaryDocumentInfo = sessionDataCache.GetCachedObject<BinaryDocumentInfo>(handle);

		// Each block is written at the current stream position, so blocks must arrive in order.
		binaryDocumentInfo.Stream.Write(buffer, 0, buffer.Length);
	}

	[WebMethod(EnableSession = true)]
	public void CancelUpload(string handle)
	{
		SessionDataCache sessionDataCache = CymeVik.Web.UI.Core.ContextManager.Current.SessionManager.DataCache;
		BinaryDocumentInfo binaryDocumentInfo = sessionDataCache.GetCachedObject<BinaryDocumentInfo>(handle);
		binaryDocumentInfo.Delete();
	}

	[WebMethod(EnableSession = true)]
	public void Complete(string handle)
	{
		SessionDataCache sessionDataCache = CymeVik.Web.UI.Core.ContextManager.Current.SessionManager.DataCache;
		BinaryDocumentInfo binaryDocumentInfo = sessionDataCache.GetCachedObject<BinaryDocumentInfo>(handle);
		// Rewinding lets whatever reads the document next start from its first byte.
		binaryDocumentInfo.Stream.Seek(0, SeekOrigin.Begin);
	}

	[WebMethod(EnableSession = true)]
	public void DeleteDocument(string handle)
	{
		SessionDataCache sessionDataCache = CymeVik.Web.UI.Core.ContextManager.Current.SessionManager.DataCache;
		BinaryDocumentInfo binaryDocumentInfo = sessionDataCache.GetCachedObject<BinaryDocumentInfo>(handle);
		binaryDocumentInfo.IsChanged = true;
		binaryDocumentInfo.Delete();
	}

	[WebMethod(EnableSession = true)]
	public BinaryDocumentInfo GetDocumentInfo(string handle)
	{
		SessionDataCache sessionDataCache = CymeVik.Web.UI.Core.ContextManager.Current.SessionManager.DataCache;
		BinaryDocumentInfo binaryDocumentInfo = sessionDataCache.GetCachedObject<BinaryDocumentInfo>(handle);
		return binaryDocumentInfo;
	}

	[WebMethod(EnableSession = true)]
	public void StartUpload(string handle, string fileName)
	{
		SessionDataCache sessionDataCache = CymeVik.Web.UI.Core.ContextManager.Current.SessionManager.DataCache;
		BinaryDocumentInfo binaryDocumentInfo = sessionDataCache.GetCachedObject<BinaryDocumentInfo>(handle);

		// The first call for a handle creates and registers the document, and later calls reuse
		// the same cached object.
		if (binaryDocumentInfo == null)
		{
			binaryDocumentInfo = new BinaryDocumentInfo();
			sessionDataCache.AddCachedObject(handle, binaryDocumentInfo);
		}

		binaryDocumentInfo.IsChanged = true;
		binaryDocumentInfo.FileName = fileName;
		// Each start gives the document a new temporary stream, so earlier blocks are not carried
		// over.
		binaryDocumentInfo.Stream = FileUtils.GetTemporaryFileStream();
	}
}
