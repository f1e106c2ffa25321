/*
 * Provides an extension method that turns a posted `EncounterModel` into a `DataEntryEncounter`.
 * The ids come from the arguments, and the dates come from the model. The variable group statuses
 * come from `VariableGroupStatusModelUtils`, fed with the model's form data.
 */
using System.Collections.Generic;
using CymeVik.Business.Intervals;
using CymeVik.Business.VariableGroups;
using CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry;

namespace CymeVik.Web.Services.Models.Utils
{
  public static class EncounterModelUtils
  {
    #region Public Methods

    public static DataEntryEncounter CreateEncounter(
      this EncounterModel model,
      int projectId,
      int subjectId,
      int intervalId,
      int encounterId,
      IDictionary<int, DataEntryVariableDefinition> variables)
    {
      DataEntryEncounter encounter = new DataEntryEncounter();

      encounter.EncounterId = encounterId;
      encounter.IntervalId = intervalId;
      encounter.ProjectId = projectId;
      encounter.SubjectId = subjectId;
      encounter.EncounterDate = model.Date;
      encounter.LastUpdateDate = model.LastUpdateDate;
      // The form data must be non-null. Because `encounterId` here is a plain `int`, the helper's
      // null-to-zero fallback never applies on this path.
      encounter.VariableGroupStatuses = VariableGroupStatusModelUtils.CreateVariableGroupStatuses(encounterId, model.FormData.VariableGroupStatuses, variables);
      
      return encounter;
    }

    #endregion
  }
}
