/*
 * Static entry points that load and save a project's randomization configuration through
 * RandomizationFacade and answer blinding questions from a ProjectValue.
 */
using CymeVik.Core;
using CymeVik.Core.Value;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.Randomizers
{
   public static class RandomizationManager
   {
      public static RandomizationConfiguration SelectData(int userId, int projectId)
      {
         RandomizationDataSet ds = RandomizationFacade.SelectData(userId, projectId);
         return new RandomizationConfiguration(userId, projectId, ds);
      }

      public static void UpdateData(RandomizationConfiguration config)
      {
         // CleanData runs before the save so the facade receives the prepared data set; the
         // project's cached value is cleared only once UpdateData returns, so later reads reload
         // it.
         config.CleanData();
         RandomizationFacade.UpdateData(config.DataSet);
         CymeVik.Core.Caches.ProjectValueCache.ClearValue(config.ProjectId);
      }

      public static bool ShowRandomizationId(ProjectValue project)
      {
         // True only for DoubleWithTreatmentCode; the next method is true only when BlindingMethod
         // is None.
         return project.BlindingMethod == BlindingMethod.DoubleWithTreatmentCode;
      }

      public static bool ShowTreatmentNameOrCode(ProjectValue project)
      {
         return project.BlindingMethod == BlindingMethod.None;
      }
   }
}
