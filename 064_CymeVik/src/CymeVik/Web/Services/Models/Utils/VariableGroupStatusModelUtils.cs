/*
 * Builds data-entry variable group statuses from posted status models, one output per input in the
 * same order. Each status gets the shared encounter id and starts as `Started`. Signature,
 * revision, date and group id are copied from its model.
 */
using System.Collections.Generic;
using System.Web;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry;

namespace CymeVik.Web.Services.Models.Utils
{
  public class VariableGroupStatusModelUtils
  {
    #region Public Methods

    public static List<DataEntryVariableGroupStatus> CreateVariableGroupStatuses(int? encounterId, IEnumerable<VariableGroupStatusModel> variableGroupStatusModels, IDictionary<int, DataEntryVariableDefinition> variablesMap)
    {
      List<DataEntryVariableGroupStatus> variableGroupStatuses = new List<DataEntryVariableGroupStatus>();
      
      // A null sequence makes the `foreach` throw, and an empty one returns an empty list.
      foreach (var variableGroupStatusModel in variableGroupStatusModels)
      {
        DataEntryVariableGroupStatus variableGroupStatus =
          new DataEntryVariableGroupStatus
          {
            DataCompletionStatus = DataCompletionStatus.Started,
            EncounterId = encounterId ?? 0,
            IsSigned = variableGroupStatusModel.Signed,
            LastUpdateDate = variableGroupStatusModel.LastUpdateDate,
            Revision = variableGroupStatusModel.Revision,
            VariableGroupId = variableGroupStatusModel.Id
          };

        variableGroupStatuses.Add(variableGroupStatus);
      }

      return variableGroupStatuses;
    }

    #endregion
  
  }
}
