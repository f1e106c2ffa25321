/*
 * Finds the document this binary resource serves and hands its file name and stream to the base
 * resource. The document comes either from a session-cached info object named by the
 * CachedDocumentInfoHandle parameter, or from loading the document whose id is in EntityId.
 */
using CymeVik.Business;
using CymeVik.Data.Value;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.BinaryResources
{
    public class BinaryDocumentResource : BinaryResource
    {
        public BinaryDocumentResource(ParameterCollection parameters)
            : base(parameters)
        {
            string cachedDocumentInfoHandle = Parameters.Get<string>("CachedDocumentInfoHandle");

            BinaryDocumentInfo documentInfo;
            if (!string.IsNullOrEmpty(cachedDocumentInfoHandle))
            {
                documentInfo = SessionManager.DataCache.GetCachedObject<BinaryDocumentInfo>(cachedDocumentInfoHandle);
                // A cached entry without a stream is reloaded by its document id. When it has a
                // stream, ShouldCloseStream is cleared so that stream is not closed after serving.
                if (documentInfo.Stream == null)   // #16779 - "Iron" docs cause server stress test errors
                    documentInfo = DocumentManager.GetDocument(documentInfo.DocumentId);
                else
                    ShouldCloseStream = false;
            }
            else
            {
                int id = Parameters.Get<int>("EntityId");
                documentInfo = DocumentManager.GetDocument(id);
            }

            // A null from either DocumentManager lookup ends in this exception.
            if (documentInfo == null)
                throw new System.Exception("Document was not found in the database.");

            _fileName = documentInfo.FileName;
            _stream = documentInfo.Stream;
        }
    }
}
