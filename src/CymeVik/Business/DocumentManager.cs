/*
 * Fetches a stored binary document by id straight from the data access layer.
 */
using CymeVik.Data.Dao;
using CymeVik.Data.Value;

namespace CymeVik.Business
{
    public static class DocumentManager
    {
        public static BinaryDocumentInfo GetDocument(int documentId)
        {
            return DocumentDAO.GetDocument(documentId);
        }
    }
}
