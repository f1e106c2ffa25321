/*
 * Base for randomization strategies: holds the subject's randomization data and the treatment
 * groups, and supplies a lazily created Random that subclasses draw from in Randomize.
 */
using System;
using System.Collections.Generic;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.Randomizers
{
   public abstract class Randomizer
   {
      private readonly SubjectRandomizationData _randomizationData;

      /// <summary>
      /// Null until the Random property first builds it, then reused for the randomizer's lifetime.
      /// </summary>
      private Random _random;
      private readonly IList<ITreatmentGroup> _treatmentGroups;

      public abstract ITreatmentGroup Randomize();

      protected SubjectRandomizationData RandomizationData
      {
         get { return _randomizationData; }
      }

      protected Random Random
      {
         get
         {
            if (_random == null)
            {
               // Skips NextRandomizationSequence - 1 draws after seeding: sequence 5 discards four
               // values, and sequence 1 or lower discards none.
               _random = _randomizationData.RandomizationSeed == null ? new Random() : new Random((int)_randomizationData.RandomizationSeed);

               // We need to increment the random number generator since we should throw away
               // the generated blocked sizes that occurred before this subject...
               int numIncrements = _randomizationData.NextRandomizationSequence - 1;
               for (int i = 0; i < numIncrements; i++)
               {
                  _random.Next();
               }
            }
            return _random;
         }
      }

      protected IList<ITreatmentGroup> TreatmentGroups
      {
         get { return _treatmentGroups; }
      }

      protected Randomizer(SubjectRandomizationData randomizationData, IList<ITreatmentGroup> treatmentGroups)
      {
         _randomizationData = randomizationData;
         _treatmentGroups = treatmentGroups;
      }
   }
}
