/*
 * Builds a downloadable resource from a stored document, taken either from the session data cache
 * by handle or loaded by entity id through the document services. The document's file name and
 * stream become the resource's name and stream. A cached document that still holds a stream keeps
 * it open after the resource is closed.
 */
using System;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.BinaryResources
{
    public class BinaryDocumentResource : BinaryResource
    {
        public BinaryDocumentResource(ParameterCollection parameters) : base(parameters)
        {

			// A non-empty handle wins over EntityId; EntityId is read only when the handle is
			// missing or empty.
			var cachedDocumentInfoHandle = Parameters.Get("CachedDocumentInfoHandle");

            CymeVik.Business.Documents.DataEntryDocument document;

            if (!string.IsNullOrEmpty(cachedDocumentInfoHandle))
            {
                document = SessionManager.DataCache.GetCachedObject<CymeVik.Business.Documents.DataEntryDocument>(cachedDocumentInfoHandle);

                //If a session timeout occurs, we may find an empty document on our SessionManager.  This loads the document with its stream.
                if(document.Stream == null)
                    document = ServiceLocator<IDocumentServices>.Instance.GetDocumentWithStream(document.DocumentGlobalId, null);
                else
                    ShouldCloseStream = false;
            }
            else
            {
                var entityId = Parameters.Get<int>("EntityId");

                document = ServiceLocator<IDocumentServices>.Instance.GetDocumentWithStream(entityId, null);
            }

			// Either lookup path can return null; a missing document ends in an exception, not an
			// empty download.
			if(document == null)
			{
				throw new Exception("Document was not found in the database.");
			}

            _fileName = document.FileName;
            _stream = document.Stream;
        }
    }
}
