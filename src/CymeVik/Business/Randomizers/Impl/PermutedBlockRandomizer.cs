/*
 * Assigns treatments by permuted blocks. Each block has a size drawn from
 * RandomizationData.BlockSizes, and a group may be picked only while its Count is below its
 * weight-proportional share of that block. Randomize asks GetAvailableTreatments for open slots.
 * When none remain, it starts a new block through PermutedBlockData.AddNewBlockSize, then picks a
 * slot with the base Random. Block sizes come from the separate BlockSizeRandomizer, so each
 * generator replays its own seeded sequence.
 */
using System;
using System.Collections.Generic;

namespace CymeVik.Business.Randomizers.Impl
{
   public sealed class PermutedBlockRandomizer : Randomizer
   {
      private Random _blockSizeRandomizer;
      private readonly PermutedBlockData _permutedBlockData;

      public Random BlockSizeRandomizer
      {
         get
         {
            if (_blockSizeRandomizer == null)
            {
               // With three entries in BlockSizeHistory, three draws are discarded, so the next
               // block size comes from the fourth value of the seeded sequence.
               _blockSizeRandomizer = RandomizationData.RandomizationSeed == null ? new Random() : new Random((int)RandomizationData.RandomizationSeed);

               // If there is existing history data, advance the random number generator so 
               // future numbers don't overlap
               for (int i = 0; i < PermutedBlockData.BlockSizeHistory.Count; i++)
               {
                  _blockSizeRandomizer.Next();
               }
            }
            return _blockSizeRandomizer;
         }
      }

      public PermutedBlockData PermutedBlockData
      {
         get { return _permutedBlockData; }
      }

      public PermutedBlockRandomizer(SubjectRandomizationData randomizationData, IList<ITreatmentGroup> treatmentGroups, PermutedBlockData permutedBlockData) :
         base(randomizationData, treatmentGroups)
      {
         _permutedBlockData = permutedBlockData;
      }

      public override ITreatmentGroup Randomize()
      {
         IList<ITreatmentGroup> availableTreatments = GetAvailableTreatments();

         // if no available treatments, a new block of a random size must be generated
         if (availableTreatments.Count == 0)
         {
            // Next(n) returns 0 to n-1, so every configured block size is an equally likely
            // choice.
            int randomIndex = BlockSizeRandomizer.Next(RandomizationData.BlockSizes.Length);
            PermutedBlockData.AddNewBlockSize(RandomizationData.BlockSizes[randomIndex]);
            availableTreatments = GetAvailableTreatments();
         }

         // Each open slot is one list entry, so a group with more unfilled slots is proportionally
         // more likely to be drawn.
         int randomTreatment = Random.Next(availableTreatments.Count);
         return availableTreatments[randomTreatment];
      }

      public IList<ITreatmentGroup> GetAvailableTreatments()
      {
         // If no current block size, no treatments are available
         if (PermutedBlockData.GetCurrentBlockSizeIndex() == int.MinValue)
         {
            return new List<ITreatmentGroup>();
         }

         var availableTreatments = new List<ITreatmentGroup>();

         // Calculate the sum of treatment weights...
         int weightSum = 0;
         foreach (var treatmentGroup in TreatmentGroups)
         {
            weightSum += treatmentGroup.TreatmentWeight;
         }

         int blockSize = PermutedBlockData.CurrentBlockSizeRecord.BlockSize;
         foreach (TreatmentGroupSummary treatmentSummary in PermutedBlockData.TreatmentGroupSummaries)
         {
            // Integer division truncates. Block size 6 with weights 2 and 1 (sum 3) gives limits 4
            // and 2, while block size 4 with three weights of 1 gives a limit of 1 each.
            int maxCountOfTreatmentGroupInBlock = blockSize * treatmentSummary.TreatmentWeight / weightSum;
            if (treatmentSummary.Count < maxCountOfTreatmentGroupInBlock)
            {
               // Adds one entry per unfilled slot, e.g. a limit of 4 with Count 1 adds this
               // summary three times.
               for (int i = treatmentSummary.Count; i < maxCountOfTreatmentGroupInBlock; i++)
               {
                  availableTreatments.Add(treatmentSummary);
               }
            }
         }

         return availableTreatments;
      }
   }
}
