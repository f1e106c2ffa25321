/*
 * Keeps a treatment group's fields together with a per-group Count. PermutedBlockRandomizer
 * compares that Count against each group's share of the current block to decide which slots remain
 * open.
 */
namespace CymeVik.Business.Randomizers
{
   public class TreatmentGroupSummary : ITreatmentGroup
   {
      /// <summary>
      /// The only field that can change after construction; every other value is fixed by the
      /// constructor.
      /// </summary>
      private int _count;
      private readonly string _treatmentCode;
      private readonly string _displayName;
      private readonly int _treatmentGroupId;
      private readonly string _treatmentName;
      private readonly int _treatmentWeight;

      public int Count
      {
         get { return _count; }
         set { _count = value; }
      }

      public string TreatmentCode
      {
         get { return _treatmentCode; }
      }

      public string DisplayName
      {
         get { return _displayName; }
      }

      public int TreatmentGroupId
      {
         get { return _treatmentGroupId; }
      }

      public string TreatmentName
      {
         get { return _treatmentName; }
      }

      public int TreatmentWeight
      {
         get { return _treatmentWeight; }
      }

      public TreatmentGroupSummary(int treatmentGroupId, string treatmentCode, string displayName, string treatmentName, int treatmentWeight, int count)
      {
         _treatmentGroupId = treatmentGroupId;
         _treatmentCode = treatmentCode;
         _displayName = displayName;
         _treatmentName = treatmentName;
         _treatmentWeight = treatmentWeight;
         _count = count;
      }

      /// <summary>
      /// Copies all six values, so changing Count on the copy leaves the original unchanged.
      /// </summary>
      public TreatmentGroupSummary(TreatmentGroupSummary summary)
          : this(summary.TreatmentGroupId, summary.TreatmentCode, summary.DisplayName, summary.TreatmentName, summary.TreatmentWeight, summary.Count)
      {
      }
   }
}
