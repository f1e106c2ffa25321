/*
 * Picks a treatment group at random with probability proportional to its TreatmentWeight, with no
 * blocking.
 */
using System.Collections.Generic;

namespace CymeVik.Business.Randomizers.Impl
{
   public sealed class SimpleRandomizer : Randomizer
   {
      public SimpleRandomizer(SubjectRandomizationData randomizationData, IList<ITreatmentGroup> treatmentGroups) :
         base(randomizationData, treatmentGroups)
      {
      }

      public override ITreatmentGroup Randomize()
      {
         IList<ITreatmentGroup> availableTreatments = new List<ITreatmentGroup>();

         foreach (ITreatmentGroup treatmentGroup in TreatmentGroups)
         {
            // Weights 2 and 1 yield the list A, A, B, so A is chosen two times in three; a weight
            // of 0 leaves a group out entirely.
            for (int i = 0; i < treatmentGroup.TreatmentWeight; i++)
            {
               availableTreatments.Add(treatmentGroup);
            }
         }

         int randomTreatment = Random.Next(availableTreatments.Count);
         return availableTreatments[randomTreatment];
      }
   }
}
