/*
 * An immutable pairing of a subject reference id with a medication trade name, stored in the
 * import plan's added and duplicate subject medication lists.
 */
namespace CymeVik.Business.ImportExport.SubjectData.Import
{
	//ncrunch: no coverage start

	public sealed class ReferenceIdMedication
   {
      private readonly string _referenceId;
      private readonly string _tradeName;

      public string ReferenceId
      {
         get { return _referenceId; }
      }

      public string TradeName
      {
         get { return _tradeName; }
      }


      /// <summary>
      /// Renders as the reference id, a spaced hyphen, then the trade name.
      /// </summary>
      public override string ToString()
      {
         return ReferenceId + " - " + TradeName;
      }

      public ReferenceIdMedication(string referenceId, string tradeName)
      {
         _referenceId = referenceId;
         _tradeName = tradeName;
      }

   }

   //ncrunch: no coverage end
}
