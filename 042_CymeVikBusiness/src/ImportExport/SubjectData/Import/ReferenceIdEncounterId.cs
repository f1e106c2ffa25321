/*
 * An immutable pair of a subject reference id and an encounter id. As a struct without custom
 * equality, it compares by default field-by-field value equality.
 */
namespace CymeVik.Business.ImportExport.SubjectData.Import
{
   public struct ReferenceIdEncounterId
   {
      private readonly string _referenceId;
      private readonly int _encounterId;

      public string ReferenceId
      {
         get { return _referenceId; }
      }

      public int EncounterId
      {
         get { return _encounterId; }
      }

      public ReferenceIdEncounterId(string referenceId, int encounterId)
      {
         _referenceId = referenceId;
         _encounterId = encounterId;
      }
   }
}
