/*
 * Copies Enabled and Hidden from the original models onto each new model that is not collected,
 * matching the two by Id. Collected models, and models with no match, keep their own flags.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Core
{
    public static class VariableValueModelUtils
    {
        public static void SetHiddenAndEnabledProperties(this IList<VariableValueModel> newModels, IList<VariableValueModel> originalModels)
        {
            foreach (VariableValueModel newModel in newModels)
            {
                if (newModel.Collected)
                    continue;
                // SingleOrDefault throws if originalModels holds more than one model with this Id.
                VariableValueModel originalModel = originalModels.SingleOrDefault(m => m.Id == newModel.Id);
                if (originalModel == null)
                    continue;
                newModel.Enabled = originalModel.Enabled;
                newModel.Hidden = originalModel.Hidden;
            }
        }
    }
}
