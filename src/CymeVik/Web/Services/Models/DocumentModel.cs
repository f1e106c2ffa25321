/*
 * Describes a document in the web API and maps it to a `DataEntryDocument`; only the id, file name
 * and last update date are copied by the mapping.
 */
using System;
using CymeVik.Business.Documents;

namespace CymeVik.Web.Services.Models
{
  public class DocumentModel
  {
    #region Public Properties

    public int? DocumentId { get; set; }
    public string FileName { get; set; }
    public string MimeType { get; set; }
    public DateTime? LastUpdateDate { get; set; }
    public string FileId { get; set; }

    #endregion

    #region Public Methods

    public DataEntryDocument ToBusinessObject()
    {
      DataEntryDocument dataEntryDocument = new DataEntryDocument();
      
      // A null id becomes 0 in the business object; for example, a model with no `DocumentId` maps
      // to `DocumentId` 0.
      dataEntryDocument.DocumentId = this.DocumentId ?? 0;
      dataEntryDocument.FileName = this.FileName;
      dataEntryDocument.LastUpdateDate = this.LastUpdateDate;

      return dataEntryDocument;
    }

    #endregion
  }
}
